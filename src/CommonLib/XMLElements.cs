// CommonLib: written from what SBCommonLib calls of it.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace CommonLib.XMLDataBaseLib.XMLElements
{
    /// <summary>
    /// One element of the settings file: ElementName holds SubElementName, which holds one child
    /// element per entry of m_listXMLElement, written in the order they were added.
    /// </summary>
    public class BaseXMLElement
    {
        public string ElementName { get; protected set; }
        public string SubElementName { get; protected set; }
        public OrderedDictionary m_listXMLElement = new OrderedDictionary();

        protected BaseXMLElement(string strElementName, string strSubElementName)
        {
            ElementName = strElementName;
            SubElementName = strSubElementName;
        }
    }

    /// <summary>
    /// A backup unit: its UID, its week timetable and the cameras last backed up with success.
    /// </summary>
    public class XMLBackupUnit : BaseXMLElement
    {
        public class Field
        {
            public const string WeekTimeTable = "WeekTimeTable";
            public const string CHLastSucess = "CHLastSucess";
        }

        public XMLWeekTimeTable m_XMLWeekTimeTable = new XMLWeekTimeTable();
        public List<XMLCHLastSuccessCameras> m_listXMLCHLastSuccessCameras = new List<XMLCHLastSuccessCameras>();

        public XMLBackupUnit()
            : base("XMLBackupUnit", "SubXMLBackupUnit")
        {
            m_listXMLElement.Add("UID", "0");
            m_listXMLElement.Add(Field.WeekTimeTable, "");
            m_listXMLElement.Add(Field.CHLastSucess, "");
        }
    }

    /// <summary>
    /// The device UIDs that back up on each day of the week; "0" is none.
    /// </summary>
    public class XMLWeekTimeTable : BaseXMLElement
    {
        public class Field
        {
            public const string Mon = "Mon";
            public const string Tue = "Tue";
            public const string Wed = "Wed";
            public const string Tur = "Tur";
            public const string Fri = "Fri";
            public const string Sat = "Sat";
            public const string Sun = "Sun";
        }

        public XMLWeekTimeTable()
            : base("XMLWeekTimeTable", "SubXMLWeekTimeTable")
        {
            foreach (string strDay in new[] { Field.Mon, Field.Tue, Field.Wed, Field.Tur, Field.Fri, Field.Sat, Field.Sun })
            {
                m_listXMLElement.Add(strDay, "0");
            }
        }
    }

    public class XMLCHLastSuccessCameras : BaseXMLElement
    {
        public class Field
        {
            public const string CamUID = "CamUID";
        }

        public XMLCHLastSuccessCameras()
            : base("XMLCHLastSuccessCameras", "SubXMLCHLastSuccessCameras")
        {
            m_listXMLElement.Add(Field.CamUID, "");
        }
    }
}
