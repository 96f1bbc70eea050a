/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class SBOptionXml
{

    private string idField;

    private string passwordField;

    private string ipField;

    private uint portField;

    private bool bSecBackupPWField;

    private string secPasswordField;

    private ulong minFreeSpaceField;

    private bool isUseAutoDeleteField;

    private int autoDeleteDurationField;

    private bool isOverWriteField;

    private int maxBackupDeviceField;

    private int retryPeriodField;

    private int retryNumberField;

    private string windowLoginPasswordField;

    /// <remarks/>
    public string ID
    {
        get
        {
            return this.idField;
        }
        set
        {
            this.idField = value;
        }
    }

    /// <remarks/>
    public string Password
    {
        get
        {
            return this.passwordField;
        }
        set
        {
            this.passwordField = value;
        }
    }

    /// <remarks/>
    public string IP
    {
        get
        {
            return this.ipField;
        }
        set
        {
            this.ipField = value;
        }
    }

    /// <remarks/>
    public uint Port
    {
        get
        {
            return this.portField;
        }
        set
        {
            this.portField = value;
        }
    }

    /// <remarks/>
    public bool bSecBackupPW
    {
        get
        {
            return this.bSecBackupPWField;
        }
        set
        {
            this.bSecBackupPWField = value;
        }
    }

    /// <remarks/>
    public string SecPassword
    {
        get
        {
            return this.secPasswordField;
        }
        set
        {
            this.secPasswordField = value;
        }
    }

    /// <remarks/>
    public ulong MinFreeSpace
    {
        get
        {
            return this.minFreeSpaceField;
        }
        set
        {
            this.minFreeSpaceField = value;
        }
    }

    /// <remarks/>
    public bool IsUseAutoDelete
    {
        get
        {
            return this.isUseAutoDeleteField;
        }
        set
        {
            this.isUseAutoDeleteField = value;
        }
    }

    /// <remarks/>
    public int AutoDeleteDuration
    {
        get
        {
            return this.autoDeleteDurationField;
        }
        set
        {
            this.autoDeleteDurationField = value;
        }
    }

    /// <remarks/>
    public bool IsOverWrite
    {
        get
        {
            return this.isOverWriteField;
        }
        set
        {
            this.isOverWriteField = value;
        }
    }

    /// <remarks/>
    public int MaxBackupDevice
    {
        get
        {
            return this.maxBackupDeviceField;
        }
        set
        {
            this.maxBackupDeviceField = value;
        }
    }

    /// <remarks/>
    public int RetryPeriod
    {
        get
        {
            return this.retryPeriodField;
        }
        set
        {
            this.retryPeriodField = value;
        }
    }

    /// <remarks/>
    public int RetryNumber
    {
        get
        {
            return this.retryNumberField;
        }
        set
        {
            this.retryNumberField = value;
        }
    }

    /// <remarks/>
    public string WindowLoginPassword
    {
        get
        {
            return this.windowLoginPasswordField;
        }
        set
        {
            this.windowLoginPasswordField = value;
        }
    }
}
