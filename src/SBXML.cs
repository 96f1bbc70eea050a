using System.Xml.Serialization;


[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class SBBackupListXML {
    
    private SBBackupListItemXML[] sBBackupListItemXMLField;
    
    [System.Xml.Serialization.XmlElementAttribute("SBBackupListItemXML")]
    public SBBackupListItemXML[] SBBackupListItemXML {
        get {
            return this.sBBackupListItemXMLField;
        }
        set {
            this.sBBackupListItemXMLField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class SBBackupListItemXML {
    
    private uint uIDField;
    
    private uint parentUIDField;
    
    private string scheduleUIDField;
    
    private string backupListNameField;
    
    private string backupDescriptionField;
    
    private string backupLocationField;
    
    private int backupFileTypeField;
    
    private bool useDigitalSignatureField;
    
    private SBBackupListItemXMLEventType eventTypeField;
    
    private SBAssignTableXML[] sBAssignTableXMLField;
    
    private bool forceConnectField;

    private uint timeCycleTypeField;

    private System.DateTime startTimeField;

    private uint startDateOfWeekField;

    private bool useField;

    private string nasIDField;

    private string nasPasswordField;

    private string nasDriveIPField;

    public uint UID {
        get {
            return this.uIDField;
        }
        set {
            this.uIDField = value;
        }
    }
    
    public uint ParentUID {
        get {
            return this.parentUIDField;
        }
        set {
            this.parentUIDField = value;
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
    
    public string BackupListName {
        get {
            return this.backupListNameField;
        }
        set {
            this.backupListNameField = value;
        }
    }
    
    public string BackupDescription {
        get {
            return this.backupDescriptionField;
        }
        set {
            this.backupDescriptionField = value;
        }
    }
    
    public string BackupLocation {
        get {
            return this.backupLocationField;
        }
        set {
            this.backupLocationField = value;
        }
    }
    
    public int BackupFileType {
        get {
            return this.backupFileTypeField;
        }
        set {
            this.backupFileTypeField = value;
        }
    }
    
    public bool UseDigitalSignature {
        get {
            return this.useDigitalSignatureField;
        }
        set {
            this.useDigitalSignatureField = value;
        }
    }
    
    public SBBackupListItemXMLEventType EventType {
        get {
            return this.eventTypeField;
        }
        set {
            this.eventTypeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("SBAssignTableXML")]
    public SBAssignTableXML[] SBAssignTableXML {
        get {
            return this.sBAssignTableXMLField;
        }
        set {
            this.sBAssignTableXMLField = value;
        }
    }
    
    public bool ForceConnect
    {
        get
        {
            return this.forceConnectField;
        }
        set
        {
            this.forceConnectField = value;
        }
    }
    
    public uint TimeCycleType {
        get {
            return this.timeCycleTypeField;
        }
        set {
            this.timeCycleTypeField = value;
        }
    }
    
    public System.DateTime StartTime {
        get {
            return this.startTimeField;
        }
        set {
            this.startTimeField = value;
        }
    }
    
    public uint StartDateOfWeek {
        get {
            return this.startDateOfWeekField;
        }
        set {
            this.startDateOfWeekField = value;
        }
    }

    public bool Use
    {
        get
        {
            return this.useField;
        }
        set
        {
            this.useField = value;
        }
    }

    public string NasID
    {
        get
        {
            return this.nasIDField;
        }
        set
        {
            this.nasIDField = value;
        }
    }
    
    public string NasPassword
    {
        get
        {
            return this.nasPasswordField;
        }
        set
        {
            this.nasPasswordField = value;
        }
    }

    public string NasDriveIP
    {
        get
        {
            return this.nasDriveIPField;
        }
        set
        {
            this.nasDriveIPField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class SBBackupListItemXMLEventType {
    
    private bool sensorField;
    
    private bool motionField;
    
    private bool contField;
    
    private bool videoLossField;
    
    private bool ivField;
    
    private bool manuallyField;
    
    private bool audioDetectField;
    
    public bool Sensor {
        get {
            return this.sensorField;
        }
        set {
            this.sensorField = value;
        }
    }
    
    public bool Motion {
        get {
            return this.motionField;
        }
        set {
            this.motionField = value;
        }
    }
    
    public bool Cont {
        get {
            return this.contField;
        }
        set {
            this.contField = value;
        }
    }
    
    public bool VideoLoss {
        get {
            return this.videoLossField;
        }
        set {
            this.videoLossField = value;
        }
    }
    
    public bool IV {
        get {
            return this.ivField;
        }
        set {
            this.ivField = value;
        }
    }
    
    public bool Manually {
        get {
            return this.manuallyField;
        }
        set {
            this.manuallyField = value;
        }
    }
    
    public bool AudioDetect {
        get {
            return this.audioDetectField;
        }
        set {
            this.audioDetectField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class SBAssignTableXML {
    
    private string deviceUIDField;
    
    private string mACAddressField;
    
    private string[] arrayCHField;
    
    public string DeviceUID {
        get {
            return this.deviceUIDField;
        }
        set {
            this.deviceUIDField = value;
        }
    }
    
    public string MACAddress {
        get {
            return this.mACAddressField;
        }
        set {
            this.mACAddressField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("ArrayCH")]
    public string[] ArrayCH {
        get {
            return this.arrayCHField;
        }
        set {
            this.arrayCHField = value;
        }
    }
}
