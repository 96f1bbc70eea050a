/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class SBCommandMsgXml
{

    private uint sBReqTypeField;

    private uint sBResTypeField;

    private uint sessionIDField;

    private SBStatusListXML[] sBStatusListXMLField;

    /// <remarks/>
    public uint SBReqType
    {
        get
        {
            return this.sBReqTypeField;
        }
        set
        {
            this.sBReqTypeField = value;
        }
    }

    /// <remarks/>
    public uint SBResType
    {
        get
        {
            return this.sBResTypeField;
        }
        set
        {
            this.sBResTypeField = value;
        }
    }

    /// <remarks/>
    public uint SessionID
    {
        get
        {
            return this.sessionIDField;
        }
        set
        {
            this.sessionIDField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("SBStatusListXML")]
    public SBStatusListXML[] SBStatusListXML
    {
        get
        {
            return this.sBStatusListXMLField;
        }
        set
        {
            this.sBStatusListXMLField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class SBStatusListXML
{

    private string listNameField;

    private string scheduleField;

    private string cameraNameField;

    private string statusField;

    private string loginStatusField;

    /// <remarks/>
    public string ListName
    {
        get
        {
            return this.listNameField;
        }
        set
        {
            this.listNameField = value;
        }
    }

    /// <remarks/>
    public string Schedule
    {
        get
        {
            return this.scheduleField;
        }
        set
        {
            this.scheduleField = value;
        }
    }

    /// <remarks/>
    public string CameraName
    {
        get
        {
            return this.cameraNameField;
        }
        set
        {
            this.cameraNameField = value;
        }
    }

    /// <remarks/>
    public string Status
    {
        get
        {
            return this.statusField;
        }
        set
        {
            this.statusField = value;
        }
    }

    /// <remarks/>
    public string LoginStatus
    {
        get
        {
            return this.loginStatusField;
        }
        set
        {
            this.loginStatusField = value;
        }
    }
}
