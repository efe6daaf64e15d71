/*
 * Reads and writes shift codes and a Generic block of data-source settings in Claricom.ini, which
 * sits in a Claricom folder under the machine-wide common application data folder. The static
 * constructor fixes that path once and creates the folder if needed. Each method then reads the
 * whole file with IniParser, changes keys in memory and, where it writes, saves the whole file
 * back. Shift codes are stored as numbered startNN/codeNN pairs plus an activeshifts count, which
 * GetShiftCodes reads and SetShiftCodes rewrites. The two data-source methods copy connection and
 * column settings from CustomerData into the Generic section: one overwrites most keys, and the
 * other fills only keys that are missing or blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using System.IO;
using System.Xml.Serialization;
using IniParser;
using IniParser.Model;
using IniParser.Model.Configuration;
using IniParser.Parser;

namespace Ralsano.Clarinet.DataAccess
{
    /// <summary>
    /// Support old library that interfaced to clarisoft.exe. This allowed selection
    /// of ciff number to connect to instrument via lavendar. With removal of clarisoft.exe
    /// we had to add methods here to support that functionality and bypass clarinet
    /// tim-5534
    /// </summary>
    public class RalsanoLegacyDataItems
    {
        /// <summary>
        /// Full path to Claricom.ini, set once by the static constructor and shared by every
        /// instance. Every read and save in this class goes through this path.
        /// </summary>
        static readonly string fileName;
        static readonly Logger log = LogManager.GetCurrentClassLogger();

        //shift info
        const string shiftCodeSection = "shiftcodes";
        const string maxShifts = "maxnoofshifts";
        const string activeShifts = "activeshifts";
        /// <summary>
        /// Both formats zero-pad the one-based shift number to two digits, so shift 1 maps to the
        /// keys start01 and code01, and shift 12 maps to start12 and code12.
        /// </summary>
        const string startTimeFormat = "start{0:d2}";
        const string codeFormat = "code{0:d2}";

        //DataSource Info
        const string dataSourceSection = "DataSource";
        const string dataTableSection = "Table";
        const string dataSourceIndexFieldSection = "IndexField";
        const string genericSection = "Generic";
        const string dataSourcesCountSection = "DataSources";


        const string dataSourceOne = "DataSource_01";
        const string dataSourceTableSection = "DataSourceTable";
        const string uniqueJobCodeSection = "UniqueJobCode";
        const string ciffReferenceTableSection = "CiffReference";
        const string auxCiffReferenceSection = "AuxCiffReference";
        const string jobCode1Section = "JobCode1";
        const string jobCode2Section = "JobCode2";
        const string jobCode3Section = "JobCode3";
        const string primaryBarcodeSection = "PrimaryBarcode";
        const string secondaryBarcodeSection = "SecondaryBarcode";
        const string extraCiffRef1 = "ExtraCiffReference1";
        const string extraCiffRef2 = "ExtraCiffReference2";
        const string extraCiffRef3 = "ExtraCiffReference3";
        const string dataSourceUsed = "DataSourceUsed";
        const string desc = "Description";

        /// <summary>
        /// Runs once, before the class is first used. It creates only the folder; the ini file
        /// itself is not created here.
        /// </summary>
        static RalsanoLegacyDataItems()
        {

            DirectoryInfo folder = new DirectoryInfo(
                Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "Claricom"));

            log.Debug("Finding folder {0}", folder);
            if (!folder.Exists)
            {
                log.Debug("Creating folder {0}", folder);
                folder.Create();
                // Refresh reloads the cached state of the DirectoryInfo so that it reflects the
                // folder that was just created.
                folder.Refresh();
            }
            fileName = Path.Combine(folder.FullName, "Claricom.ini");
            log.Debug("FileName set {0}", fileName);
        }



        #region code and label access
        /// <summary>
        /// Retrive the shift code and shut down times from ini file
        /// </summary>
        /// <returns></returns>
        public IList<ShiftCode> GetShiftCodes()
        {
            log.Trace("GetShiftCodes");
            List<ShiftCode> codes = new List<ShiftCode>();
            // Any exception while reading or parsing is logged and swallowed. The caller then gets
            // whatever codes were collected before the error, which may be an empty list.
            try
            {
                // Create an instance of a FileIniDataParser. 
                FileIniDataParser fileIniData = new FileIniDataParser();

                // Parse the ini file
                IniData data = fileIniData.ReadFile(fileName);

                // Defaults to 24 when missing or not numeric, but the value is only logged. It
                // does not cap the loop below.
                int maxShifts;
                if (!int.TryParse(data[shiftCodeSection][RalsanoLegacyDataItems.maxShifts], out maxShifts))
                {
                    maxShifts = 24;
                }
                log.Info("maxShifts set {0}", maxShifts);
                int activeShifts;
                // A missing or non-numeric count falls back to 1, so a file without activeshifts
                // still yields one shift, read from start01 and code01.
                if (!int.TryParse(data[shiftCodeSection][RalsanoLegacyDataItems.activeShifts], out activeShifts))
                {
                    activeShifts = 1;
                }
                log.Info("activeShifts set {0}", activeShifts);
                // Example: with activeshifts=3, the loop reads start01/code01, start02/code02 and
                // start03/code03. The list keeps that key order.
                for (int n = 0; n < activeShifts; n++)
                {
                    string startTime = data[shiftCodeSection][string.Format(RalsanoLegacyDataItems.startTimeFormat, n + 1)];
                    string shiftCode = data[shiftCodeSection][string.Format(RalsanoLegacyDataItems.codeFormat, n + 1)];
                    codes.Add(new ShiftCode(startTime, shiftCode));
                }
                // The guard skips the extra loop when debug logging is off.
                if (log.IsDebugEnabled)
                {
                    foreach (ShiftCode code in codes)
                    {
                        log.Debug("shift start {0} - {1}", code.StartTime, code.Code);
                    }
                }
            }
            catch (Exception ex)
            {
                log.ErrorException("GetShiftCodes", ex);
            }
            return codes;
        }

        /// <summary>
        /// Update the ini file to persist the users updates to the shift codes
        /// </summary>
        /// <param name="codes">list of shiftcodes to update or add indexed by start time</param>
        public void SetShiftCodes(IList<ShiftCode> codes)
        {

            // Unlike GetShiftCodes, this method has no try/catch. Read and save errors propagate
            // to the caller, and the file is left unchanged if the read fails.
            FileIniDataParser parser = new FileIniDataParser();
            IniData data = parser.ReadFile(fileName);

            // The count is only logged; the length of the incoming list is not checked against it.
            int maxShifts;
            if (!int.TryParse(data[shiftCodeSection][RalsanoLegacyDataItems.maxShifts], out maxShifts))
            {
                maxShifts = 24;
            }
            log.Info("maxShifts set {0}", maxShifts);
            int i = 0;
            // Keys are numbered by position in the list, not by start time. Two codes become
            // start01/code01 and start02/code02, with activeshifts=2. Pairs left from an earlier,
            // longer list stay in the file, but GetShiftCodes ignores them because it reads only
            // activeshifts pairs. An empty list writes activeshifts=0.
            foreach (ShiftCode code in codes)
            {
                data[shiftCodeSection][string.Format(startTimeFormat, i + 1)] = code.StartTime;
                data[shiftCodeSection][string.Format(codeFormat, i + 1)] = code.Code;
                log.Debug("shift start {0} - {1}", code.StartTime, code.Code);
                i++;
            }
            data[shiftCodeSection][activeShifts] = i.ToString();
            log.Info("activeShifts set {0}", i);
            parser.SaveFile(fileName, data);
        }

        #endregion

        #region DataSource Readme info
        /// <summary>
        /// tim-5070 update the readme file
        /// </summary>
        public void UpdateDataSourceInfo()
        {
            log.Trace("UpdateDataSourceInfo");

            // The comment character is replaced so that the semicolons inside values such as
            // connection strings are not read as the start of a comment when the file is parsed or
            // written back.
            var parserConfiguration =
                new DefaultIniParserConfiguration();
            parserConfiguration.CommentChar = '˟';

            var parser = new FileIniDataParser(new IniDataParser(parserConfiguration));

            // Parse the ini file
            IniData data = parser.ReadFile(fileName);
            CustomerData customData = new CustomerData(true);

            // AddSection returns false when Generic already exists. Either way, the section is
            // present for the key writes below.
            bool result = data.Sections.AddSection(genericSection);
            log.Debug("{0} {1}", genericSection, result ? "added" : "exists");

            string dataSource;
            // The alternate connection string wins whenever it has non-whitespace content;
            // otherwise the primary one is used.
            if (string.IsNullOrWhiteSpace(customData.AltConnectionString))
            {
                dataSource = customData.ConnectionString;
            }
            else
            {
                dataSource = customData.AltConnectionString;
            }

            // AddKey adds the key only when it is missing, and the indexer then overwrites it.
            // Each paired key therefore ends up with the current CustomerData value whether or not
            // it existed before.
            data[genericSection].AddKey(dataSourceSection, dataSource);
            data[genericSection][dataSourceSection] = dataSource;

            // These two keys have no following assignment. An existing value is kept, and the
            // default is written only when the key is absent.
            data[genericSection].AddKey(dataSourcesCountSection, "1");
            data[genericSection].AddKey(dataSourceOne, "Table containing Index Fields");
            data[genericSection].AddKey(dataSourceTableSection, customData.JobsTable);
            data[genericSection][dataSourceTableSection] = customData.JobsTable;
            data[genericSection].AddKey(uniqueJobCodeSection, customData.UniqueJobCodeColumn);
            data[genericSection][uniqueJobCodeSection] = customData.UniqueJobCodeColumn;
            data[genericSection].AddKey(ciffReferenceTableSection, customData.CiffReferenceColumn);
            data[genericSection][ciffReferenceTableSection] = customData.CiffReferenceColumn;
            data[genericSection].AddKey(auxCiffReferenceSection, customData.AuxCiffColumn);
            data[genericSection][auxCiffReferenceSection] = customData.AuxCiffColumn;
            data[genericSection].AddKey(jobCode1Section, customData.JobCode1Column);
            data[genericSection][jobCode1Section] = customData.JobCode1Column;
            data[genericSection].AddKey(jobCode2Section, customData.JobCode2Column);
            data[genericSection][jobCode2Section] = customData.JobCode2Column;
            data[genericSection].AddKey(jobCode3Section, customData.JobCode3Column);
            data[genericSection][jobCode3Section] = customData.JobCode3Column;
            data[genericSection].AddKey(primaryBarcodeSection, customData.PrimaryBarcodeColumn);
            data[genericSection][primaryBarcodeSection] = customData.PrimaryBarcodeColumn;
            data[genericSection].AddKey(secondaryBarcodeSection, customData.SecondaryBarcodeColumn);
            data[genericSection][secondaryBarcodeSection] = customData.SecondaryBarcodeColumn;
            data[genericSection].AddKey(extraCiffRef1, customData.ExtraCiff1Column);
            data[genericSection][extraCiffRef1] = customData.ExtraCiff1Column;
            data[genericSection].AddKey(extraCiffRef2, customData.ExtraCiff2Column);
            data[genericSection][extraCiffRef2] = customData.ExtraCiff2Column;
            data[genericSection].AddKey(extraCiffRef3, customData.ExtraCiff3Column);
            data[genericSection][extraCiffRef3] = customData.ExtraCiff3Column;
            // When ClarisoftDatabase is true this writes "0"; when it is false it writes "1".
            data[genericSection].AddKey(dataSourceUsed, customData.ClarisoftDatabase ? "0" : "1");
            data[genericSection][dataSourceUsed] = customData.ClarisoftDatabase ? "0" : "1";
            data[genericSection].AddKey(desc, customData.DescriptionColumn);
            data[genericSection][desc] = customData.DescriptionColumn;
            // The whole in-memory document is written back over the file, through the parser with
            // the same comment-character configuration.
            parser.SaveFile(fileName, data);
            log.Trace("UpdateDataSourceInfo saved");
        }

        /// <summary>
        /// tim-7182 update the ini file from the readme values
        /// </summary>
        public void UpdateDataSourceInfoStartup()
        {
            // This is the startup counterpart of UpdateDataSourceInfo. It keeps any non-blank
            // value already in the file and fills only missing or blank keys from CustomerData, so
            // values edited in the ini survive this call.
            log.Trace("UpdateDataSourceInfoStartup");

            var parserConfiguration =
                new DefaultIniParserConfiguration();
            parserConfiguration.CommentChar = '˟';

            var parser = new FileIniDataParser(new IniDataParser(parserConfiguration));

            // Parse the ini file
            IniData data = parser.ReadFile(fileName);
            CustomerData customData = new CustomerData(true);

            // The section must exist before AddSetIfNotPresent runs, because that method indexes
            // pData[pSection] directly.
            bool result = data.Sections.AddSection(genericSection);
            log.Debug("{0} {1}", genericSection, result ? "added" : "exists");

            string dataSource;
            if (string.IsNullOrWhiteSpace(customData.AltConnectionString))
            {
                dataSource = customData.ConnectionString;
            }
            else
            {
                dataSource = customData.AltConnectionString;
            }

            // Same source choice as above: the alternate connection string if it is non-blank,
            // otherwise the primary one.
            AddSetIfNotPresent(data, genericSection, dataSourceSection, dataSource);
            AddSetIfNotPresent(data, genericSection, dataSourcesCountSection, "1");
            AddSetIfNotPresent(data, genericSection, dataSourceOne, "Table containing Index Fields");
            AddSetIfNotPresent(data, genericSection, dataSourceTableSection, customData.JobsTable);
            AddSetIfNotPresent(data, genericSection, uniqueJobCodeSection, customData.UniqueJobCodeColumn);
            AddSetIfNotPresent(data, genericSection, ciffReferenceTableSection, customData.CiffReferenceColumn);
            AddSetIfNotPresent(data, genericSection, auxCiffReferenceSection, customData.AuxCiffColumn);
            AddSetIfNotPresent(data, genericSection, jobCode1Section, customData.JobCode1Column);
            AddSetIfNotPresent(data, genericSection, jobCode2Section, customData.JobCode2Column);
            AddSetIfNotPresent(data, genericSection, jobCode3Section, customData.JobCode3Column);
            AddSetIfNotPresent(data, genericSection, primaryBarcodeSection, customData.PrimaryBarcodeColumn);
            AddSetIfNotPresent(data, genericSection, secondaryBarcodeSection, customData.SecondaryBarcodeColumn);
            AddSetIfNotPresent(data, genericSection, extraCiffRef1, customData.ExtraCiff1Column);
            AddSetIfNotPresent(data, genericSection, extraCiffRef2, customData.ExtraCiff2Column);
            AddSetIfNotPresent(data, genericSection, extraCiffRef3, customData.ExtraCiff3Column);
            // Same mapping as in UpdateDataSourceInfo: ClarisoftDatabase true gives "0", false
            // gives "1".
            AddSetIfNotPresent(data, genericSection, dataSourceUsed, customData.ClarisoftDatabase ? "0" : "1");
            AddSetIfNotPresent(data, genericSection, desc, customData.DescriptionColumn);

            parser.SaveFile(fileName, data);
            log.Trace("UpdateDataSourceInfo saved");
        }

        /// <summary>
        /// Writes pValue only when the key is absent or holds null, empty or whitespace text; a
        /// non-blank existing value returns early untouched. Example: JobCode1="" is replaced by
        /// the supplied value, while JobCode1="Batch" is kept.
        /// </summary>
        private void AddSetIfNotPresent(IniData pData, string pSection, string pEntry, string pValue)
        {
            if (pData[pSection].ContainsKey(pEntry))
            {
                if (!string.IsNullOrWhiteSpace(pData[pSection][pEntry]))
                {
                    // we have a value, dont overwrite
                    return;
                }
            }
            else
            {
                // The new key is added with pValue, and the assignment below then sets the same
                // value again.
                pData[pSection].AddKey(pEntry, pValue);
            }

            // Reached for an existing blank key and for a key just added. Both end holding pValue.
            pData[pSection][pEntry] = pValue;
        }

        #endregion
    }
}
