using System.Xml.Serialization;


[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class TotalCameraProgressXML {
    
    private CameraProgressTimeTableXML[] cameraProgressTimeTableXMLField;
    
    [System.Xml.Serialization.XmlElementAttribute("CameraProgressTimeTableXML")]
    public CameraProgressTimeTableXML[] CameraProgressTimeTableXML {
        get {
            return this.cameraProgressTimeTableXMLField;
        }
        set {
            this.cameraProgressTimeTableXMLField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class CameraProgressTimeTableXML {
    
    private OneDayItemXML[] oneDayItemXMLField;
    
    private string macAddressField;

    private string camUIDField;
    
    private string scheduleUIDField;
    
    private uint holidayUIDField;
    
    private System.DateTime backupTimeField;
    
    private uint nTotalDaysField;
    
    private System.DateTime expectMaxDtField;
    
    private System.DateTime expectMinDtField;
    
    [System.Xml.Serialization.XmlElementAttribute("OneDayItemXML")]
    public OneDayItemXML[] OneDayItemXML {
        get {
            return this.oneDayItemXMLField;
        }
        set {
            this.oneDayItemXMLField = value;
        }
    }
    
    public string MacAddress {
        get {
            return this.macAddressField;
        }
        set {
            this.macAddressField = value;
        }
    }
    
    public string CamUID {
        get {
            return this.camUIDField;
        }
        set {
            this.camUIDField = value;
        }
    }
    
    public string ScheduleUID {
        get {
            return this.scheduleUIDField;
        }
        set {
            this.scheduleUIDField = value;
        }
    }
    
    public uint HolidayUID {
        get {
            return this.holidayUIDField;
        }
        set {
            this.holidayUIDField = value;
        }
    }
    
    public System.DateTime BackupTime {
        get {
            return this.backupTimeField;
        }
        set {
            this.backupTimeField = value;
        }
    }
    
    public uint nTotalDays {
        get {
            return this.nTotalDaysField;
        }
        set {
            this.nTotalDaysField = value;
        }
    }
    
    public System.DateTime ExpectMaxDt {
        get {
            return this.expectMaxDtField;
        }
        set {
            this.expectMaxDtField = value;
        }
    }
    
    public System.DateTime ExpectMinDt {
        get {
            return this.expectMinDtField;
        }
        set {
            this.expectMinDtField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class OneDayItemXML {
    
    private TrackIDItemXML[] trackIDItemXMLField;
    
    private int nothingField;
    
    [System.Xml.Serialization.XmlElementAttribute("TrackIDItemXML")]
    public TrackIDItemXML[] TrackIDItemXML {
        get {
            return this.trackIDItemXMLField;
        }
        set {
            this.trackIDItemXMLField = value;
        }
    }
    
    public int Nothing {
        get {
            return this.nothingField;
        }
        set {
            this.nothingField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class TrackIDItemXML {
    
    private DailyItemXML dailyItemXMLField;
    
    private int trackIDField;
    
    public DailyItemXML DailyItemXML {
        get {
            return this.dailyItemXMLField;
        }
        set {
            this.dailyItemXMLField = value;
        }
    }
    
    public int TrackID {
        get {
            return this.trackIDField;
        }
        set {
            this.trackIDField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class DailyItemXML {
    
    private HourlyItemXML[] hourlyItemXMLField;
    
    private int nothingField;
    
    [System.Xml.Serialization.XmlElementAttribute("HourlyItemXML")]
    public HourlyItemXML[] HourlyItemXML {
        get {
            return this.hourlyItemXMLField;
        }
        set {
            this.hourlyItemXMLField = value;
        }
    }
    
    public int Nothing {
        get {
            return this.nothingField;
        }
        set {
            this.nothingField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class HourlyItemXML {
    
    private ProgressItemXML[] progressItemXMLField;
    
    private int hourField;
    
    [System.Xml.Serialization.XmlElementAttribute("ProgressItemXML")]
    public ProgressItemXML[] ProgressItemXML {
        get {
            return this.progressItemXMLField;
        }
        set {
            this.progressItemXMLField = value;
        }
    }
    
    public int Hour {
        get {
            return this.hourField;
        }
        set {
            this.hourField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class ProgressItemXML {
    
    private string sYSTEM_TIME_STARTField;
    
    private string sYSTEM_TIME_ENDField;
    
    public string SYSTEM_TIME_START {
        get {
            return this.sYSTEM_TIME_STARTField;
        }
        set {
            this.sYSTEM_TIME_STARTField = value;
        }
    }
    
    public string SYSTEM_TIME_END {
        get {
            return this.sYSTEM_TIME_ENDField;
        }
        set {
            this.sYSTEM_TIME_ENDField = value;
        }
    }
}
