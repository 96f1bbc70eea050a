/*
 * Reads and edits two XML files kept in the System folder under the path that
 * SystemControl1.GetRegValue gives for ScheduleBackup and Path: a system file of backup units,
 * each found by its UID child, and a file of camera progress time tables. Every system-file method
 * takes m_objLock, reloads the file into m_XMLDoc, changes the tree and saves it back. Each call
 * therefore sees the last save, and a failure before Save leaves the file as it was. The
 * constructor must run first: it builds both paths and writes a template system file when none
 * exists or the existing one will not parse. The progress-file methods convert whole lists between
 * CameraProgressTimeTableUnit and the serializable CameraProgressTimeTableXML tree and write or
 * read them through XMLSerializeManager, without taking the lock.
 */
using CommonLib.XMLDataBaseLib.XMLElements;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using XmlLib;
using System.Xml.Linq;
using CommonLib;

namespace SBCommonLib
{
    // System 설정 xml 읽기를 담당
    // 캠 정보, GUI 설정 정보 xml 읽기용 클래스는 다른 프로젝트에 있음.(DC와 관리자가 읽어오는 xml이 다른 위치)
    public class XMLControls
    {
        /// <summary>
        /// If the path value is null or empty, this returns early and leaves m_strFileName and
        /// m_XMLDoc null; later loads then fail inside ReadXML, and each method ends in its catch
        /// block.
        /// </summary>
        public XMLControls()
        {
            m_strFilePath = SystemControl1.GetRegValue("ScheduleBackup", "Path");
            if (m_strFilePath == null || m_strFilePath.Equals(""))
            { return; }
            // The trailing backslash matters because the progress file name is joined by plain
            // concatenation: a path value of C:\SB gives
            // C:\SB\System\ScheduleBackup_ProgressTTUnit.xml.
            m_strFilePath += "\\System\\";

            // The same value is read again to build the full system file name, e.g.
            // C:\SB\System\ScheduleBackup_System.xml.
            m_strFileName = SystemControl1.GetRegValue("ScheduleBackup", "Path");
            if (m_strFileName == null || m_strFileName.Equals(""))
            { return; }
            m_strFileName += "\\System\\ScheduleBackup_System.xml";

            // Only a missing file sets m_bCreateInitXml; a file rebuilt below because it will not
            // parse leaves the flag false.
            if (!System.IO.File.Exists(m_strFileName))
            {
                m_bCreateInitXml = true;
                CreateInitXMLFile();
            }

            m_XMLDoc = ReadXML();

            // ReadXML returns null when the file exists but cannot be loaded, e.g. broken XML; the
            // file is then deleted and replaced by the template, and every unit it held is lost.
            if (m_XMLDoc == null)
            {
                System.IO.File.Delete(m_strFileName);
                System.Threading.Thread.Sleep(10);
                CreateInitXMLFile();

                // If this second load also fails, m_XMLDoc stays null and no further attempt is
                // made.
                m_XMLDoc = ReadXML();
            }
        }

        ~XMLControls()
        {
        }

        /// <summary>
        /// True only when the constructor found no system file and wrote the template, which lets
        /// callers see that they start from an empty configuration.
        /// </summary>
        public bool IsCreateInitXml
        {
            get
            {
                return m_bCreateInitXml;
            }
        }

        #region Delete Elements Functions

        /// <summary>
        /// Clears the camera list of the first unit whose UID matches, keeping the
        /// XMLCHLastSuccessCameras element itself so it can be refilled later.
        /// </summary>
        public void DeleteLastSuccessCameras(string DeviceUID)
        {
            Delete(XMLBackupUnit.Field.CHLastSucess, DeviceUID);
        }

        /// <summary>
        /// Runs two separately locked passes. Delete empties the unit first, then
        /// DeleteUIDInWeekTimeTable reloads the saved file and zeroes the UID in the week tables of
        /// every remaining unit.
        /// </summary>
        public void DeleteSubXMLBackupUnit(string DeviceUID)
        {
            Delete("SubXMLBackupUnit", DeviceUID);
            DeleteUIDInWeekTimeTable(DeviceUID);
        }

        /// <summary>
        /// Removes every unit under XMLBackupUnit through the "All" branch of Delete.
        /// </summary>
        public void DeleteAll()
        {
            Delete("All", null);
        }

        #endregion

        /// <summary>
        /// Appends one new unit element, named by InputBackupUnit.SubElementName, as the last child
        /// of XMLBackupUnit. There is no UID check, so adding the same UID twice gives two units.
        /// Later lookups treat such duplicates differently: most stop at the first match,
        /// GetElement keeps the last, and UpdateChLastSuccessCameras changes all of them.
        /// </summary>
        public void AddBackupUnit(XMLBackupUnit InputBackupUnit)
        {
            lock (m_objLock)
            {
                try
                {
                    // Reloading here keeps a save made by another method since the last read from
                    // being overwritten by stale content.
                    m_XMLDoc = ReadXML();

                    XmlNode NodeRoot = m_XMLDoc.DocumentElement;
                    XmlNode NodeSub = NodeRoot.SelectSingleNode("XMLBackupUnit");

                    XmlNode NodeAdd = m_XMLDoc.CreateNode("element", InputBackupUnit.SubElementName, "");

                    // Each entry of m_listXMLElement becomes one child of the new unit; two keys
                    // are expanded into nested elements instead of being written as their Value
                    // text.
                    foreach (System.Collections.DictionaryEntry KeyValuePair in InputBackupUnit.m_listXMLElement)
                    {
                        // The WeekTimeTable entry becomes the week table element holding one sub
                        // element, whose children are the entries of m_XMLWeekTimeTable as name
                        // and text pairs.
                        if (KeyValuePair.Key.ToString().Equals(XMLBackupUnit.Field.WeekTimeTable))
                        {
                            XmlNode NodeWeonElement = m_XMLDoc.CreateElement("element", InputBackupUnit.m_XMLWeekTimeTable.ElementName, "");
                            XmlNode NodeWeonSubElement = m_XMLDoc.CreateElement("element", InputBackupUnit.m_XMLWeekTimeTable.SubElementName, "");

                            foreach (System.Collections.DictionaryEntry WeonKeyValuePair in InputBackupUnit.m_XMLWeekTimeTable.m_listXMLElement)
                            {
                                XmlElement ElementWeonValue = m_XMLDoc.CreateElement(WeonKeyValuePair.Key.ToString());
                                ElementWeonValue.InnerText = WeonKeyValuePair.Value.ToString();

                                NodeWeonSubElement.AppendChild(ElementWeonValue);
                            }

                            NodeWeonElement.AppendChild(NodeWeonSubElement);
                            NodeAdd.AppendChild(NodeWeonElement);
                        }

                        else if (KeyValuePair.Key.ToString().Equals(XMLBackupUnit.Field.CHLastSucess))
                        {
                            // The CHLastSucess entry becomes an XMLCHLastSuccessCameras element
                            // with one sub element per camera. With a null list the element stays
                            // empty but is still added, so Delete and UpdateChLastSuccessCameras
                            // find it later.
                            XmlNode NodeCHLastSuccessCameras = m_XMLDoc.CreateElement("element", "XMLCHLastSuccessCameras", "");
                            if (InputBackupUnit.m_listXMLCHLastSuccessCameras != null)
                            {
                                foreach (XMLCHLastSuccessCameras XMLCHLastSuccessCamerasKeyValuePair in InputBackupUnit.m_listXMLCHLastSuccessCameras)
                                {
                                    XmlNode NodeSubCHLastSuccessCameras = m_XMLDoc.CreateElement("element", XMLCHLastSuccessCamerasKeyValuePair.SubElementName, "");
                                    foreach (System.Collections.DictionaryEntry ChLastSuccessKeyValuePair in XMLCHLastSuccessCamerasKeyValuePair.m_listXMLElement)
                                    {
                                        XmlElement ElementValue = m_XMLDoc.CreateElement(ChLastSuccessKeyValuePair.Key.ToString());
                                        ElementValue.InnerText = ChLastSuccessKeyValuePair.Value.ToString();

                                        NodeSubCHLastSuccessCameras.AppendChild(ElementValue);
                                    }
                                    NodeCHLastSuccessCameras.AppendChild(NodeSubCHLastSuccessCameras);
                                }
                            }
                            NodeAdd.AppendChild(NodeCHLastSuccessCameras);
                        }
                        else
                        {
                            // Any other key becomes a simple element whose text is
                            // Value.ToString(); a null Value throws, and the whole add is dropped.
                            XmlElement ElementValue = m_XMLDoc.CreateElement(KeyValuePair.Key.ToString());
                            ElementValue.InnerText = KeyValuePair.Value.ToString();

                            NodeAdd.AppendChild(ElementValue);
                        }
                    }

                    // Nothing touches the file until this Save; any exception above is swallowed,
                    // and the unit is not added.
                    NodeSub.AppendChild(NodeAdd);
                    m_XMLDoc.Save(m_strFileName);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Replaces the camera list of every unit whose UID matches, since the loop has no break.
        /// The list is only read, even though it is passed by ref.
        /// </summary>
        public void UpdateChLastSuccessCameras(ref List<XMLCHLastSuccessCameras> xmlCHLastSuccessCameras, string DeviceUID)
        {
            lock (m_objLock)
            {
                try
                {
                    m_XMLDoc = ReadXML();

                    XmlNode NodeRoot = m_XMLDoc.DocumentElement;
                    XmlNode Node_XMLBackupUnit = NodeRoot.SelectSingleNode("XMLBackupUnit");

                    foreach (XmlNode Node_SubXMLBackupUnit in Node_XMLBackupUnit)
                    {
                        // Units emptied by Delete have empty InnerText and are skipped before
                        // their absent UID child is read. A non-empty unit without a UID child
                        // throws here, and the catch then skips the Save, so no unit is changed.
                        if (!Node_SubXMLBackupUnit.InnerText.Equals("")
                            && Node_SubXMLBackupUnit.SelectSingleNode("UID").InnerText.Equals(DeviceUID))
                        {
                            XmlNode Node_UpdateElements = null;
                            // RemoveAll drops the children and attributes of the existing list
                            // element so it can be refilled; a unit without such an element gets a
                            // new one.
                            if (Node_SubXMLBackupUnit.SelectSingleNode("XMLCHLastSuccessCameras") != null)
                            {
                                Node_SubXMLBackupUnit.SelectSingleNode("XMLCHLastSuccessCameras").RemoveAll();
                                Node_UpdateElements = Node_SubXMLBackupUnit.SelectSingleNode("XMLCHLastSuccessCameras");
                            }
                            else
                            {
                                Node_UpdateElements = m_XMLDoc.CreateElement("element", "XMLCHLastSuccessCameras", "");
                            }


                            foreach (XMLCHLastSuccessCameras ChLastSuccessKeyValuePair in xmlCHLastSuccessCameras)
                            {
                                XmlNode NodeSubCHLastSuccess = m_XMLDoc.CreateElement("element", ChLastSuccessKeyValuePair.SubElementName, "");
                                foreach (System.Collections.DictionaryEntry ChLastSuccessKeyValuePair2 in ChLastSuccessKeyValuePair.m_listXMLElement)
                                {
                                    XmlElement ElementValue = m_XMLDoc.CreateElement(ChLastSuccessKeyValuePair2.Key.ToString());
                                    ElementValue.InnerText = ChLastSuccessKeyValuePair2.Value.ToString();
                                    NodeSubCHLastSuccess.AppendChild(ElementValue);
                                }
                                Node_UpdateElements.AppendChild(NodeSubCHLastSuccess);
                            }
                            // AppendChild moves a node that is already in the tree, so the
                            // refilled list ends up as the unit's last child in both cases.
                            Node_SubXMLBackupUnit.AppendChild(Node_UpdateElements);
                        }
                    }
                    m_XMLDoc.Save(m_strFileName);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Overwrites fields inside a nested element of the first unit whose UID matches. For each
        /// child of SubNodeName, every key of UpdateXMLElements names a grandchild whose text is
        /// set to that key's value; e.g. XMLWeekTimeTable with its single SubXMLWeekTimeTable child
        /// gets its day fields replaced.
        /// </summary>
        public void UpdateTimeTable_SubNode(string SubNodeName, BaseXMLElement UpdateXMLElements, string DeviceUID)
        {
            lock (m_objLock)
            {
                try
                {
                    m_XMLDoc = ReadXML();

                    XmlNode NodeRoot = m_XMLDoc.DocumentElement;
                    XmlNode Node_XMLBackupUnit = NodeRoot.SelectSingleNode("XMLBackupUnit");

                    foreach (XmlNode Node_SubXMLBackupUnit in Node_XMLBackupUnit)
                    {
                        if (!Node_SubXMLBackupUnit.InnerText.Equals("")
                            && Node_SubXMLBackupUnit.SelectSingleNode("UID").InnerText.Equals(DeviceUID))
                        {

                            XmlNode Node_UpdateElements = Node_SubXMLBackupUnit.SelectSingleNode(SubNodeName);

                            foreach (XmlNode Node_WeonSubElement in Node_UpdateElements)
                            {
                                foreach (System.Collections.DictionaryEntry WeonKeyValuePair in UpdateXMLElements.m_listXMLElement)
                                {
                                    // A key with no matching grandchild gives a null node and
                                    // throws; the catch then skips the Save, and every change made
                                    // by this call is dropped.
                                    Node_WeonSubElement.SelectSingleNode(WeonKeyValuePair.Key.ToString()).InnerText = WeonKeyValuePair.Value.ToString();
                                }
                            }
                            // Only the first matching unit is updated.
                            break;
                        }
                    }
                    m_XMLDoc.Save(m_strFileName);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Sets the text of one direct child of the first matching unit. The file is saved only
        /// when a unit matches; a missing ElementName child throws, and nothing is saved.
        /// </summary>
        public void UpdateTimeTable_Element(string ElementName, string Value, string DeviceUID)
        {
            lock (m_objLock)
            {
                try
                {
                    m_XMLDoc = ReadXML();

                    XmlNode NodeRoot = m_XMLDoc.DocumentElement;
                    XmlNode Node_XMLBackupUnit = NodeRoot.SelectSingleNode("XMLBackupUnit");

                    foreach (XmlNode Node_SubXMLBackupUnit in Node_XMLBackupUnit)
                    {
                        if (!Node_SubXMLBackupUnit.InnerText.Equals("")
                            && Node_SubXMLBackupUnit.SelectSingleNode("UID").InnerText.Equals(DeviceUID))
                        {
                            Node_SubXMLBackupUnit.SelectSingleNode(ElementName).InnerText = Value;
                            m_XMLDoc.Save(m_strFileName);
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns each unit's UID as a UInt32, in file order. Units without a UID child, such as
        /// those emptied by Delete, add nothing. A UID that is not a decimal number fitting UInt32,
        /// empty text included, makes Convert throw, and the call then returns null instead of a
        /// partial list.
        /// </summary>
        public List<UInt32> GetUIDS()
        {
            lock (m_objLock)
            {
                try
                {
                    m_XMLDoc = ReadXML();
                    List<UInt32> list_UID = new List<UInt32>();

                    XmlNode NodeRoot = m_XMLDoc.DocumentElement;
                    XmlNode Node_XMLBackupUnit = NodeRoot.SelectSingleNode("XMLBackupUnit");

                    foreach (XmlNode Node_SubXMLBackupUnit in Node_XMLBackupUnit)
                    {
                        XmlNodeList lisXmlNodeList = Node_SubXMLBackupUnit.ChildNodes;

                        foreach (XmlNode Node_SubElement in lisXmlNodeList)
                        {
                            if (Node_SubElement.Name.Equals("UID"))
                            {
                                list_UID.Add(Convert.ToUInt32(Node_SubElement.InnerText));
                                break;
                            }
                        }
                    }
                    return list_UID;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the child nodes of the first unit whose UID text equals DevieUID, or null when
        /// nothing matches or the file cannot be read. The nodes belong to the document loaded by
        /// this call, and every later call reloads the file, so edits made through them are never
        /// saved.
        /// </summary>
        public XmlNodeList GetXmlNodeList(string DevieUID)
        {
            lock (m_objLock)
            {
                try
                {
                    m_XMLDoc = ReadXML();
                    XmlNodeList ReturnValue = null;

                    XmlNode NodeRoot = m_XMLDoc.DocumentElement;
                    XmlNode Node_XMLBackupUnit = NodeRoot.SelectSingleNode("XMLBackupUnit");

                    bool IsEnd = false;
                    foreach (XmlNode Node_SubXMLBackupUnit in Node_XMLBackupUnit)
                    {
                        XmlNodeList lisXmlNodeList = Node_SubXMLBackupUnit.ChildNodes;

                        foreach (XmlNode Node_SubElement in lisXmlNodeList)
                        {
                            // string.Equals is an exact ordinal comparison, so "05" or " 5" does
                            // not match "5".
                            if (Node_SubElement.Name.Equals("UID") && Node_SubElement.InnerText.Equals(DevieUID))
                            {
                                ReturnValue = lisXmlNodeList;
                                IsEnd = true;
                                break;
                            }
                        }

                        if (IsEnd)
                        { break; }
                    }
                    return ReturnValue;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Reads one child's text from the unit with the matching UID, using a local document so
        /// m_XMLDoc is left alone. Because the loop has no break, the last matching unit wins.
        /// Returns null when no unit matches and "" when anything throws, such as a matching unit
        /// that lacks the Elements child.
        /// </summary>
        public string GetElement(string Elements, string DeviceUID)
        {
            lock (m_objLock)
            {
                try
                {
                    XmlDocument XMLDoc = ReadXML();

                    string strReturnValue = null;

                    XmlNode NodeRoot = XMLDoc.DocumentElement;
                    XmlNode Node_XMLBackupUnit = NodeRoot.SelectSingleNode("XMLBackupUnit");

                    foreach (XmlNode Node_SubXMLBackupUnit in Node_XMLBackupUnit)
                    {
                        // The XmlNode indexer returns the first child element with that name, or
                        // null, so a non-empty unit with no UID child throws and the call returns
                        // "".
                        if (!Node_SubXMLBackupUnit.InnerText.Equals("") && Node_SubXMLBackupUnit["UID"].InnerText.Equals(DeviceUID))
                        {
                            strReturnValue = Node_SubXMLBackupUnit[Elements].InnerText;
                        }
                    }
                    return strReturnValue;
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Writes the template system file: root ScheduleBackup, then XMLBackupUnit holding one sub
        /// unit built from the default entries of a new XMLBackupUnit. The file is UTF-16 and
        /// indented. This method runs outside the lock and, being private, is called only from the
        /// constructor.
        /// </summary>
        private void CreateInitXMLFile()
        {
            List<BaseXMLElement> listInitXMLCollect = new List<BaseXMLElement>();

            listInitXMLCollect.Add(new XMLBackupUnit());

            XmlTextWriter writer = new XmlTextWriter(m_strFileName, System.Text.Encoding.Unicode);
            writer.Formatting = System.Xml.Formatting.Indented;
            writer.WriteStartDocument();
            writer.WriteStartElement("ScheduleBackup");

            foreach (BaseXMLElement BaseXML in listInitXMLCollect)
            {
                writer.WriteStartElement(BaseXML.ElementName);
                writer.WriteStartElement(BaseXML.SubElementName);
                foreach (System.Collections.DictionaryEntry KeyValuePair in BaseXML.m_listXMLElement)
                {
                    // Keys are matched here by literal names, while AddBackupUnit uses the
                    // XMLBackupUnit.Field constants; if those constants held other text, template
                    // units and added units would differ in shape.
                    if (KeyValuePair.Key.ToString().Equals("WeekTimeTable"))
                    {
                        XMLBackupUnit InitXMLBackupUnit = BaseXML as XMLBackupUnit;
                        writer.WriteStartElement(KeyValuePair.Key.ToString());
                        writer.WriteStartElement(InitXMLBackupUnit.m_XMLWeekTimeTable.SubElementName);
                        foreach (System.Collections.DictionaryEntry WeonKeyValuePair in InitXMLBackupUnit.m_XMLWeekTimeTable.m_listXMLElement)
                        {
                            writer.WriteElementString(WeonKeyValuePair.Key.ToString(), WeonKeyValuePair.Value.ToString());
                        }
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    else if (KeyValuePair.Key.ToString().Equals("CHLastSucess"))
                    {
                        XMLBackupUnit InitXMLBackupUnit = BaseXML as XMLBackupUnit;
                        writer.WriteStartElement(KeyValuePair.Key.ToString());

                        // Unlike AddBackupUnit, this loop has no null check, so the default unit
                        // must supply a camera list.
                        foreach (XMLCHLastSuccessCameras XMLCHLastSuccessCamerasKeyValuePair in InitXMLBackupUnit.m_listXMLCHLastSuccessCameras)
                        {
                            writer.WriteStartElement(XMLCHLastSuccessCamerasKeyValuePair.SubElementName);
                            foreach (System.Collections.DictionaryEntry ChLastSuccessKeyValuePair in XMLCHLastSuccessCamerasKeyValuePair.m_listXMLElement)
                            {
                                writer.WriteElementString(ChLastSuccessKeyValuePair.Key.ToString(), ChLastSuccessKeyValuePair.Value.ToString());
                            }
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                    else
                    {
                        writer.WriteElementString(KeyValuePair.Key.ToString(), KeyValuePair.Value.ToString());
                    }
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndDocument();
            writer.Flush();
            // Close releases the file so that ReadXML can open it immediately afterwards in the
            // constructor.
            writer.Close();
        }

        // remove uid from weektime table 
        public void DeleteUIDInWeekTimeTable(string DeviceUID)
        {
            // Replaces each whole occurrence of DeviceUID with 0 in the seven day fields of every
            // unit's week table, not only the table of the unit being removed.
            lock (m_objLock)
            {
                try
                {
                    m_XMLDoc = ReadXML();

                    XmlNode NodeRoot = m_XMLDoc.DocumentElement;
                    XmlNode Node_XMLBackupUnit = NodeRoot.SelectSingleNode("XMLBackupUnit");

                    foreach (XmlNode Node_SubXMLBackupUnit in Node_XMLBackupUnit)
                    {
                        if (Node_SubXMLBackupUnit != null)
                        {
                            XmlNode Node_XMLWeekTimeTable = Node_SubXMLBackupUnit.SelectSingleNode("XMLWeekTimeTable");

                            // Units without a week table, emptied units included, are skipped.
                            if (Node_XMLWeekTimeTable != null)
                            {
                                XmlNode Node_SubXMLWeekTimeTable = Node_XMLWeekTimeTable.SelectSingleNode("SubXMLWeekTimeTable");
                                
                                if (Node_SubXMLWeekTimeTable != null)
                                {
                                    String strParseElement = null;

                                    // Only the whole UID is replaced, where no digit touches it, so
                                    // removing 1 leaves 12 as it is.
                                    String strUIDPattern = "(?<![0-9])" + Regex.Escape(DeviceUID) + "(?![0-9])";
                                    // Every match in a field is replaced, e.g. removing 7 turns
                                    // "7,3,7" into "0,3,0". A missing day field throws, and the
                                    // catch then skips the Save for all units.
                                    strParseElement = Regex.Replace(Node_SubXMLWeekTimeTable.SelectSingleNode(XMLWeekTimeTable.Field.Fri).InnerText, strUIDPattern, "0");
                                    Node_SubXMLWeekTimeTable.SelectSingleNode(XMLWeekTimeTable.Field.Fri).InnerText = strParseElement;

                                    strParseElement = Regex.Replace(Node_SubXMLWeekTimeTable.SelectSingleNode(XMLWeekTimeTable.Field.Mon).InnerText, strUIDPattern, "0");
                                    Node_SubXMLWeekTimeTable.SelectSingleNode(XMLWeekTimeTable.Field.Mon).InnerText = strParseElement;

                                    strParseElement = Regex.Replace(Node_SubXMLWeekTimeTable.SelectSingleNode(XMLWeekTimeTable.Field.Sat).InnerText, strUIDPattern, "0");
                                    Node_SubXMLWeekTimeTable.SelectSingleNode(XMLWeekTimeTable.Field.Sat).InnerText = strParseElement;

                                    strParseElement = Regex.Replace(Node_SubXMLWeekTimeTable.SelectSingleNode(XMLWeekTimeTable.Field.Sun).InnerText, strUIDPattern, "0");
                                    Node_SubXMLWeekTimeTable.SelectSingleNode(XMLWeekTimeTable.Field.Sun).InnerText = strParseElement;

                                    strParseElement = Regex.Replace(Node_SubXMLWeekTimeTable.SelectSingleNode(XMLWeekTimeTable.Field.Tue).InnerText, strUIDPattern, "0");
                                    Node_SubXMLWeekTimeTable.SelectSingleNode(XMLWeekTimeTable.Field.Tue).InnerText = strParseElement;

                                    strParseElement = Regex.Replace(Node_SubXMLWeekTimeTable.SelectSingleNode(XMLWeekTimeTable.Field.Tur).InnerText, strUIDPattern, "0");
                                    Node_SubXMLWeekTimeTable.SelectSingleNode(XMLWeekTimeTable.Field.Tur).InnerText = strParseElement;

                                    strParseElement = Regex.Replace(Node_SubXMLWeekTimeTable.SelectSingleNode(XMLWeekTimeTable.Field.Wed).InnerText, strUIDPattern, "0");
                                    Node_SubXMLWeekTimeTable.SelectSingleNode(XMLWeekTimeTable.Field.Wed).InnerText = strParseElement;
                                }
                            }
                        }
                    }
                    m_XMLDoc.Save(m_strFileName);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Shared delete step: "All" empties XMLBackupUnit, "SubXMLBackupUnit" empties the matching
        /// unit, the CHLastSucess field clears that unit's camera list, and any other name clears
        /// the text of that child. Only the first matching unit is changed, and a null name returns
        /// before the file is read.
        /// </summary>
        private void Delete(string ElementName, string DeviceUID)
        {
            lock (m_objLock)
            {
                try
                {
                    if (ElementName == null)
                        return;

                    m_XMLDoc = ReadXML();

                    XmlNode NodeRoot = m_XMLDoc.DocumentElement;
                    XmlNode Node_XMLBackupUnit = NodeRoot.SelectSingleNode("XMLBackupUnit");

                    // After this branch the loop below finds no children, and the file is saved a
                    // second time with the same content.
                    if (ElementName.Equals("All"))
                    {
                        Node_XMLBackupUnit.RemoveAll();
                        m_XMLDoc.Save(m_strFileName);
                    }

                    foreach (XmlNode Node_SubXMLBackupUnit in Node_XMLBackupUnit)
                    {
                        if (!Node_SubXMLBackupUnit.InnerText.Equals("") && Node_SubXMLBackupUnit.SelectSingleNode("UID").InnerText.Equals(DeviceUID))
                        {
                            if (ElementName.Equals("SubXMLBackupUnit"))
                            {
                                // Setting InnerText to "" removes all children but keeps the unit
                                // element as an empty placeholder; the other methods test for that
                                // empty text to skip it.
                                Node_SubXMLBackupUnit.InnerText = "";
                                break;
                            }
                            else if (ElementName.Equals(XMLBackupUnit.Field.CHLastSucess))
                            {
                                Node_SubXMLBackupUnit.SelectSingleNode("XMLCHLastSuccessCameras").RemoveAll();
                                break;
                            }

                            // Only the text of the named child is cleared; the element stays, so
                            // GetElement later reads "" for it.
                            Node_SubXMLBackupUnit.SelectSingleNode(ElementName).InnerText = "";
                            break;
                        }
                    }
                    m_XMLDoc.Save(m_strFileName);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Loads the system file fresh on each call and returns null on any failure, such as a
        /// missing file, a null path or broken XML.
        /// </summary>
        private XmlDocument ReadXML()
        {
            try
            {
                XmlDocument XMLDoc = new XmlDocument();
                // With no resolver, the parser does not fetch external resources such as DTDs or
                // external entities.
                XMLDoc.XmlResolver = null;
                XMLDoc.Load(m_strFileName);
                return XMLDoc;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Rebuilds a runtime unit from one stored entry through the parameterless constructor, so
        /// ExpectMinDt and ExpectMaxDt are copied unchanged. The stored values already carry the
        /// backup-time offset the full constructor added: ExpectMaxDt 30 with BackupTime 02:15 was
        /// stored as 165. m_nTrackID and m_nProgressType are not stored and keep their defaults, 0
        /// and SP_NOTHING.
        /// </summary>
        public CameraProgressTimeTableUnit ConvProgressTimeTable(CameraProgressTimeTableXML source)
        {
            CameraProgressTimeTableUnit retVal = new CameraProgressTimeTableUnit();
            retVal.m_nTotalDays = source.nTotalDays;
            retVal.m_BackupTime = source.BackupTime;
            retVal.m_ExpectMaxDt = source.ExpectMaxDt;
            retVal.m_ExpectMinDt = source.ExpectMinDt;

            // Days, tracks, hours and progress items are appended in file order; a null array at
            // any level leaves an empty list there instead of failing.
            if (source.OneDayItemXML != null)
            {
                for( int onedayitemIndex = 0; onedayitemIndex < source.OneDayItemXML.Length;  ++onedayitemIndex)
                {
                    CameraProgressTimeTableUnit.OneDayItem xmlOneDayItem = new CameraProgressTimeTableUnit.OneDayItem();

                    if (source.OneDayItemXML[onedayitemIndex].TrackIDItemXML != null)
                    {
                        for( int trackID = 0; trackID < source.OneDayItemXML[onedayitemIndex].TrackIDItemXML.Length; ++trackID )
                        {
                            // The id passed to the constructor is then set again into m_nTrackID
                            // with the same value.
                            CameraProgressTimeTableUnit.TrackIDItem xmlTrackIDItem = new CameraProgressTimeTableUnit.TrackIDItem( source.OneDayItemXML[onedayitemIndex].TrackIDItemXML[trackID].TrackID );
                            xmlTrackIDItem.m_nTrackID = source.OneDayItemXML[onedayitemIndex].TrackIDItemXML[trackID].TrackID;

                            // A track with no daily data keeps whatever m_DailyItem its
                            // constructor set.
                            if (source.OneDayItemXML[onedayitemIndex].TrackIDItemXML[trackID].DailyItemXML != null
                                && source.OneDayItemXML[onedayitemIndex].TrackIDItemXML[trackID].DailyItemXML.HourlyItemXML != null)
                            {
                                CameraProgressTimeTableUnit.DailyItem xmlDailyItem = new CameraProgressTimeTableUnit.DailyItem();
                                xmlDailyItem.ClearHourly();

                                for(int nIndexHourly = 0; nIndexHourly < source.OneDayItemXML[onedayitemIndex].TrackIDItemXML[trackID].DailyItemXML.HourlyItemXML.Length; ++nIndexHourly)
                                {
                                    CameraProgressTimeTableUnit.DailyItem.HourlyItem xmlHourlyItem = new CameraProgressTimeTableUnit.DailyItem.HourlyItem();
                                    
                                    if(source.OneDayItemXML[onedayitemIndex].TrackIDItemXML[trackID].DailyItemXML.HourlyItemXML[nIndexHourly].ProgressItemXML != null)
                                    {
                                        for (int progressIndex = 0; progressIndex < source.OneDayItemXML[onedayitemIndex].TrackIDItemXML[trackID].DailyItemXML.HourlyItemXML[nIndexHourly].ProgressItemXML.Length; ++progressIndex)
                                        {
                                            CameraProgressTimeTableUnit.DailyItem.HourlyItem.ProgressItem xmlProgress = new CameraProgressTimeTableUnit.DailyItem.HourlyItem.ProgressItem();
                                            // ParseExact must read the text that
                                            // GetFormattedString wrote in the opposite conversion;
                                            // a null or differently formatted string throws out of
                                            // this method, because nothing here catches it.
                                            xmlProgress.dtEnd = CommonLib.SYSTEM_TIME.ParseExact(source.OneDayItemXML[onedayitemIndex].TrackIDItemXML[trackID].DailyItemXML.HourlyItemXML[nIndexHourly].ProgressItemXML[progressIndex].SYSTEM_TIME_END);
                                            xmlProgress.dtStart = CommonLib.SYSTEM_TIME.ParseExact(source.OneDayItemXML[onedayitemIndex].TrackIDItemXML[trackID].DailyItemXML.HourlyItemXML[nIndexHourly].ProgressItemXML[progressIndex].SYSTEM_TIME_START);
                                            xmlHourlyItem.m_lstProgressItem.Add(xmlProgress);
                                        }
                                    }
                                    xmlHourlyItem.m_nHour = source.OneDayItemXML[onedayitemIndex].TrackIDItemXML[trackID].DailyItemXML.HourlyItemXML[nIndexHourly].Hour;
                                    xmlDailyItem.m_lstHourlyItem.Add( xmlHourlyItem );
                                }

                                xmlTrackIDItem.m_DailyItem = xmlDailyItem;
                            }

                            xmlOneDayItem.m_lstTrackIDItem.Add(xmlTrackIDItem);
                        }
                    }
                    retVal.m_lstOneDayItem.Add(xmlOneDayItem);
                }
            }

            retVal.m_nHolidayScheduleID = source.HolidayUID;
            // Guid.Parse throws on a null or malformed id, and the callers in this class do not
            // catch it either.
            retVal.m_nScheduleID = Guid.Parse(source.ScheduleUID);
            retVal.m_strMacAddress = source.MacAddress;
            retVal.m_nCamUID = Guid.Parse(source.CamUID);

            return retVal;
        }

        /// <summary>
        /// Converts one runtime unit into its stored form, sizing each array to the matching list
        /// count and filling days, tracks, hours and progress items by index. m_nTrackID and
        /// m_nProgressType have no stored field and are dropped. Any exception, such as a track
        /// whose m_DailyItem is null, is traced and answered with an empty
        /// CameraProgressTimeTableXML whose fields all hold defaults.
        /// </summary>
        public CameraProgressTimeTableXML ConvProgressTimeTable(CameraProgressTimeTableUnit source)
        {
            try
            {
                CameraProgressTimeTableXML retVal = new CameraProgressTimeTableXML();

                retVal.BackupTime = source.m_BackupTime;
                retVal.ExpectMaxDt = source.m_ExpectMaxDt;
                retVal.ExpectMinDt = source.m_ExpectMinDt;
                retVal.HolidayUID = source.m_nHolidayScheduleID;
                // Guid.ToString gives the lowercase hyphenated form, the same form
                // GetCameraProgressTimeTableUnit compares CamUID against.
                retVal.ScheduleUID = source.m_nScheduleID.ToString();
                retVal.MacAddress = source.m_strMacAddress;
                retVal.nTotalDays = source.m_nTotalDays;
                retVal.CamUID = source.m_nCamUID.ToString();

                if (retVal.OneDayItemXML == null)
                {
                    retVal.OneDayItemXML = new OneDayItemXML[source.m_lstOneDayItem.Count];
                }

                for (int nIndex = 0; nIndex < source.m_lstOneDayItem.Count; ++nIndex)
                {
                    OneDayItemXML onxmlOneDay = new OneDayItemXML();

                    if( onxmlOneDay.TrackIDItemXML == null )
                    {
                        onxmlOneDay.TrackIDItemXML = new TrackIDItemXML[source.m_lstOneDayItem[nIndex].m_lstTrackIDItem.Count];
                    }

                    for( int nIndexTrackID = 0; nIndexTrackID < source.m_lstOneDayItem[nIndex].m_lstTrackIDItem.Count; ++nIndexTrackID)
                    {
                        TrackIDItemXML tiXMl = new TrackIDItemXML();
                        DailyItemXML dtxmlDaily = new DailyItemXML();
                        if(dtxmlDaily.HourlyItemXML == null)
                        {
                            dtxmlDaily.HourlyItemXML = new HourlyItemXML[source.m_lstOneDayItem[nIndex].m_lstTrackIDItem[nIndexTrackID].m_DailyItem.m_lstHourlyItem.Count];
                        }

                        for( int nHourlyIndex = 0; nHourlyIndex < source.m_lstOneDayItem[nIndex].m_lstTrackIDItem[nIndexTrackID].m_DailyItem.m_lstHourlyItem.Count; ++nHourlyIndex)
                        {
                            HourlyItemXML hourlyXML = new HourlyItemXML();
                            if (hourlyXML.ProgressItemXML == null)
                            {
                                hourlyXML.ProgressItemXML = new ProgressItemXML[source.m_lstOneDayItem[nIndex].m_lstTrackIDItem[nIndexTrackID].m_DailyItem.m_lstHourlyItem[nHourlyIndex].m_lstProgressItem.Count];
                            }

                            int nProgressItemLength = source.m_lstOneDayItem[nIndex].m_lstTrackIDItem[nIndexTrackID].m_DailyItem.m_lstHourlyItem[nHourlyIndex].m_lstProgressItem.Count;
                            for (int nProgressIndex = 0; nProgressIndex < nProgressItemLength; ++nProgressIndex )
                            {
                                ProgressItemXML progressXML = new ProgressItemXML();
                                // Times are stored as GetFormattedString text and read back with
                                // SYSTEM_TIME.ParseExact.
                                progressXML.SYSTEM_TIME_END = source.m_lstOneDayItem[nIndex].m_lstTrackIDItem[nIndexTrackID].m_DailyItem.m_lstHourlyItem[nHourlyIndex].m_lstProgressItem[nProgressIndex].dtEnd.GetFormattedString();
                                progressXML.SYSTEM_TIME_START = source.m_lstOneDayItem[nIndex].m_lstTrackIDItem[nIndexTrackID].m_DailyItem.m_lstHourlyItem[nHourlyIndex].m_lstProgressItem[nProgressIndex].dtStart.GetFormattedString();
                                hourlyXML.ProgressItemXML[nProgressIndex] = progressXML;
                            }
                            hourlyXML.Hour = source.m_lstOneDayItem[nIndex].m_lstTrackIDItem[nIndexTrackID].m_DailyItem.m_lstHourlyItem[nHourlyIndex].m_nHour;
                            dtxmlDaily.HourlyItemXML[nHourlyIndex] = hourlyXML;
                        }
                        tiXMl.DailyItemXML = dtxmlDaily;
                        tiXMl.TrackID = source.m_lstOneDayItem[nIndex].m_lstTrackIDItem[nIndexTrackID].m_nTrackID;
                        onxmlOneDay.TrackIDItemXML[nIndexTrackID] = tiXMl;
                    }
                    retVal.OneDayItemXML[nIndex] = onxmlOneDay;
                }

                return retVal;
            }
            catch (Exception Exp)
            {
                System.Diagnostics.Trace.WriteLine("COnvProcessTImeTable에서 죽음 " + Exp.Message);
                return new CameraProgressTimeTableXML();
            }
        }

        /// <summary>
        /// 예상 시간표 xml 파일 삭제
        /// </summary>
        public void DeleteAmazingTimeTableXML()
        {
            try
            {
                // Removes the whole progress file; File.Delete does not throw when the file is
                // absent, and any other error is ignored.
                File.Delete(m_strFilePath + m_strAmazingTTUnitFileName);
            }
            catch
            {

            }
        }

        /// <summary>
        /// 예상 시간표 xml 파일 저장
        /// </summary>
        public void SaveAmazingTimeTableXML(List<CameraProgressTimeTableUnit> source)
        {
            // Rewrites the progress file from scratch, with one entry per unit in list order. A
            // null list leaves the old file in place; otherwise the old file is deleted before
            // anything is built, so a failure after that point leaves no progress file at all.
            try
            {
                if (source == null)
                    return;
                // 예상 시간표를 통째로 저장할꺼니까 기존 내용은 전부 날림.
                File.Delete(m_strFilePath + m_strAmazingTTUnitFileName);

                // 저장포맷으로 변경.
                TotalCameraProgressXML xmlModel = new TotalCameraProgressXML();

                if (xmlModel.CameraProgressTimeTableXML == null)
                {
                    xmlModel.CameraProgressTimeTableXML = new CameraProgressTimeTableXML[source.Count];
                }

                for (int nIndex = 0; nIndex < source.Count; ++nIndex)
                {
                    // An entry that fails to convert is still written, as the empty object
                    // ConvProgressTimeTable returns.
                    xmlModel.CameraProgressTimeTableXML[nIndex] = ConvProgressTimeTable(source[nIndex]);
                }

                // save as XML
                // Generate string from model
                byte[] bSer = XMLSerializeManager.SerializeObject<TotalCameraProgressXML>(xmlModel);
                // Convert to string using ASCII
                string strXml = ASCIIEncoding.ASCII.GetString(bSer);
                // remove BOM
                strXml = strXml.Remove(0, 3);

                // write the string
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                // Parsing the string again checks that it is well-formed before Save writes it;
                // any byte above 127 has already become '?' in the ASCII decoding, so field text
                // must be ASCII to survive.
                xml.LoadXml(strXml);
                // This is the same file name that both GetCameraProgressTimeTableUnit overloads
                // load.
                xml.Save(m_strFilePath + m_strAmazingTTUnitFileName);
            }
            catch (Exception Exp)
            {
                System.Diagnostics.Trace.WriteLine("SaveAmazingTimeTableXML(List<CameraProgressTimeTableUnit> source) 에서 죽음 " + Exp.Message);
            }
        }

        /// <summary>
        /// Converts the first stored entry whose MacAddress equals MacAddress and whose CamUID text
        /// equals nCamUID.ToString(). Returns null when the file is missing or unreadable, holds no
        /// entries array, or has no match. Runs without m_objLock.
        /// </summary>
        public CameraProgressTimeTableUnit GetCameraProgressTimeTableUnit( string MacAddress, Guid nCamUID )
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(m_strFilePath + m_strAmazingTTUnitFileName);
            }
            catch
            {
                return null;
            }

            string strXml = xmlDoc.InnerXml;
            TotalCameraProgressXML xmlModel = XMLSerializeManager.DeserializeObject<TotalCameraProgressXML>(strXml);
            if (xmlModel == null)
                return null;

            if (xmlModel.CameraProgressTimeTableXML == null)
                return null;

            for( int nIndex = 0; nIndex < xmlModel.CameraProgressTimeTableXML.Length; ++nIndex )
            {
                // Both comparisons are ordinal and case-sensitive, so a CamUID stored in upper
                // case would not match the lowercase text Guid.ToString gives.
                if( xmlModel.CameraProgressTimeTableXML[nIndex].MacAddress.Equals( MacAddress )
                    && xmlModel.CameraProgressTimeTableXML[nIndex].CamUID == nCamUID.ToString())
                {
                    return ConvProgressTimeTable( xmlModel.CameraProgressTimeTableXML[ nIndex ] );
                }
            }
            return null;
        }

        /// <summary>
        /// Converts every stored entry in file order. Returns null, not an empty list, when the
        /// file cannot be loaded or deserialized or the entries array is null; an entries array of
        /// length zero gives an empty list.
        /// </summary>
        public List<CameraProgressTimeTableUnit> GetCameraProgressTimeTableUnit()
        {
            List<CameraProgressTimeTableUnit> retVal = new List<CameraProgressTimeTableUnit>();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(m_strFilePath + m_strAmazingTTUnitFileName);
            }
            catch
            {
                return null;
            }

            string strXml = xmlDoc.InnerXml;
            TotalCameraProgressXML xmlModel = XMLSerializeManager.DeserializeObject<TotalCameraProgressXML>(strXml);
            if (xmlModel == null)
                return null;

            if (xmlModel.CameraProgressTimeTableXML == null)
                return null;

            for (int nIndex = 0; nIndex < xmlModel.CameraProgressTimeTableXML.Length; ++nIndex)
            {
                    // A malformed entry makes ConvProgressTimeTable throw, and the exception
                    // escapes this method, so one bad entry fails the whole read.
                    retVal.Add(ConvProgressTimeTable(xmlModel.CameraProgressTimeTableXML[nIndex]));
            }

            return retVal;
        }

        /// <summary>
        /// Set only by the constructor, when it had to create a missing system file.
        /// </summary>
        private bool m_bCreateInitXml;

        /// <summary>
        /// Full path of the system file; it stays null when the path value is null or empty.
        /// </summary>
        private string m_strFileName;
        /// <summary>
        /// System folder path ending in a backslash, used as the prefix for the progress file name.
        /// </summary>
        private string m_strFilePath;
        /// <summary>
        /// Replaced on each locked call by a fresh ReadXML, so it never carries changes from one
        /// call to the next.
        /// </summary>
        private XmlDocument m_XMLDoc;

        /// <summary>
        /// Progress file name, appended directly to m_strFilePath.
        /// </summary>
        private string m_strAmazingTTUnitFileName = "ScheduleBackup_ProgressTTUnit.xml";

        /// <summary>
        /// Serializes the system-file methods within one instance only; separate instances have
        /// their own lock, and the progress-file methods do not take it.
        /// </summary>
        private object m_objLock = new object();
    }
}
