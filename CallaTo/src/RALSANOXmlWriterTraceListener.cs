/*
 * Extends the XML trace listener so its output goes to a series of numbered log files that roll
 * over by size, by a time interval or at midnight, with old files compressed and later deleted.
 * Every write and trace override first runs DoRollCheck, which opens a writer on the configured
 * path, performs one-time setup on the first call, and switches files when ShouldRollLog says the
 * current one is too old or too large. Settings come from the listener's configuration attributes.
 * ReadAttributes reads them once, on the first write or the first property get, and shares them
 * through fields such as maxSize, rollTime and suffix. GetFileName builds each file name from the
 * base name, an optional timestamp and a five-digit suffix, and CheckSuffix resumes numbering from
 * the highest suffix already on disk.
 */
using System.Collections.Specialized;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System;
using System.Configuration;

namespace CallaTo
{
    [HostProtection(SecurityAction.LinkDemand, Synchronization=true)]
    public class RALSANOXmlWriterTraceListener : XmlWriterTraceListener
    {
        /// <summary>
        /// Names of the configuration attributes this listener reads; each also appears in
        /// GetSupportedAttributes so a config file may set it.
        /// </summary>
        public static readonly string MaxFileSizeAttribute = "MaxFileSizeMB";
        public static readonly string StartDateTimeFormatStringAttribute = "StartDateFormat";
        public static readonly string DateTimeFormatStringAttribute = "DateFormat";
        public static readonly string NewLogOnStart = "NewLogOnStart";
        public static readonly string RollLogTimeSpanAttribute = "RollLogTimeSpan";
        public static readonly string RollAtMidnightAttribute = "RollLogAtMidnight";
        public static readonly string CompressAfterTimeSpan = "CompressLogsOlderThanTimeSpan";
        public static readonly string DeleteAfterTimeSpan = "DeleteLogsOlderThanTimeSpan";
        /// <summary>
        /// Group name used only inside logfileSuffixExpression to capture the numeric suffix; it is
        /// not a configuration attribute.
        /// </summary>
        private static readonly string SuffixName = "LogSuffix";
        /// <summary>
        /// Used when MaxFileSizeMB is absent: 10 × 1,048,576 = 10,485,760 bytes.
        /// </summary>
        public static readonly long DefaultMaxSizeMB = 10;  //10MB
        private static readonly int bytesInMB = 1024 * 1024;
        /// <summary>
        /// Turns on the date part of file names and the time check in ShouldRollLog; set by either
        /// date format attribute or by midnight rolling in GetRollTime.
        /// </summary>
        private bool useDateTime = false;
        /// <summary>
        /// readAttributes stops ReadAttributes from parsing twice; initialized makes Initialize run
        /// only on the first write.
        /// </summary>
        private bool readAttributes = false;
        private bool initialized = false;
        /// <summary>
        /// newLogOnStart asks for a timestamped file at startup; newLogStarted makes GetFileName
        /// hand out that startup name only once.
        /// </summary>
        private bool newLogOnStart = false;
        private bool newLogStarted = false;
        private bool rollAtMidnight = false;
        private string baseFileName;
        private string startDateTimeFormatString;
        private string dateTimeFormatString;
        /// <summary>
        /// Size limit in bytes, not megabytes; ReadAttributes converts the configured value.
        /// </summary>
        private long maxSize;
        /// <summary>
        /// Number after the underscore in file names: raised to the highest one on disk by
        /// CheckSuffix, incremented on a size roll, reset to 0 on a time roll.
        /// </summary>
        private int suffix;
        /// <summary>
        /// Moment after which ShouldRollLog starts a new file when useDateTime is on; computed by
        /// GetRollTime.
        /// </summary>
        private DateTime rollTime;
        /// <summary>
        /// MaxValue means no interval-based roll: GetRollTime then sets rollTime to
        /// DateTime.MaxValue.
        /// </summary>
        private TimeSpan rollInterval = TimeSpan.MaxValue;
        private TimeSpan deleteTimeSpan = TimeSpan.MaxValue;
        /// <summary>
        /// Logs not written for more than 14 days are compressed unless
        /// CompressLogsOlderThanTimeSpan sets another span.
        /// </summary>
        private TimeSpan compressTimeSpan = TimeSpan.FromDays(14);
        /// <summary>
        /// Captures the digits between an underscore and the next dot, e.g. "trace_00007.svclog"
        /// gives 7; a name without that part yields an empty group that fails int.TryParse.
        /// </summary>
        private Regex logfileSuffixExpression = new Regex("_(?<" + SuffixName + ">\\d*)\\.", RegexOptions.Compiled);

        /// <summary>
        /// Only the path is resolved and its folder created here; no numbered file is opened and no
        /// attribute is read until the first write or property get.
        /// </summary>
        public RALSANOXmlWriterTraceListener(string fileName) : 
                base(fileName)
        {
            // Must run before CreateDirForLogs, which takes the folder from baseFileName.
            SetBaseFileName(fileName);
            CreateDirForLogs();
        }
        
        /// <summary>
        /// Same setup as the single-argument constructor; instanceName goes only to the base
        /// listener.
        /// </summary>
        public RALSANOXmlWriterTraceListener(string fileName, string instanceName) : 
                base(fileName, instanceName)
        {
            SetBaseFileName(fileName);
            CreateDirForLogs();
        }



        /// <summary>
        /// Runs once, from the first write, even when a property getter has read the attributes
        /// before. Old files are cleaned before the suffix scan, so files deleted or compressed
        /// here do not raise the starting suffix.
        /// </summary>
        private void Initialize(string fileName)
        {
            // Set before any step that can throw, so a configuration error raised below is not
            // raised again by Initialize on later writes.
            initialized = true;
            this.EnsureWriter();

            if (!readAttributes)
            {
                this.ReadAttributes();
            }

            HandleOldLogs();
            this.CheckSuffix();

            // The result is not used; the call is made for its effects, which may move rollTime
            // and reset or raise suffix before GetFileName builds the name.
            ShouldRollLog();
            // Switches from the writer EnsureWriter opened on the base path to the numbered file.
            // With suffix 3 and no date, trace.svclog becomes trace_00003.svclog in the same
            // folder; the file is appended to, so a restart continues the highest-numbered file
            // unless NewLogOnStart asks for a timestamped one.
            StartNewTraceFile(GetFileName());
        }

        private void SetBaseFileName(string fileName)
        {
            // A relative name is resolved against the application base directory, not the current
            // working directory, so the log location does not depend on where the process was
            // started.
            if (Path.IsPathRooted(fileName))
            {
                baseFileName = fileName;
            }
            else
            {
                baseFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            }
        }

        private void CreateDirForLogs()
        {
            // Creates every missing folder on the path and does nothing if it already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(baseFileName));
        }

        /// <summary>
        /// Reports whether the next write should go to a new file and adjusts suffix to match: a
        /// time roll resets it to 0, a size roll adds 1. The time check is made first and wins when
        /// both apply.
        /// </summary>
        private bool ShouldRollLog()
        {
            //always get attributes when rolling log.
            // so can change log name if something changed at runtime.
            StringDictionary tmp = this.Attributes;

            if (useDateTime)
            {
                // Strictly later than rollTime; with no interval and no midnight rolling, rollTime
                // is DateTime.MaxValue and this is never true.
                if (DateTime.Now.CompareTo(rollTime) > 0)
                {
                    // Schedules the next roll from now; suffix goes back to 0, and the date part
                    // of the name, rather than the suffix, tells the new file apart.
                    GetRollTime();
                    suffix = 0;
                    return true;
                }
            }
            try
            {
                // Writers made by EnsureWriter and StartNewTraceFile are StreamWriters over a
                // FileStream; any other writer fails the cast and lands in the catch.
                StreamWriter w = (StreamWriter)this.Writer;
                FileStream s = (FileStream)w.BaseStream;

                // Example: with the 10 MB default, a file of 10,485,761 bytes rolls and one of
                // exactly 10,485,760 bytes does not.
                bool roll = s.Length > maxSize;
                if (roll)
                {
                    suffix++;
                }
                return roll;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                // Any failure to read the size counts as a reason to roll, so the caller cleans
                // old logs and reopens the file named by GetFileName.
                return true;
            }

        }

        /// <summary>
        /// The new stream is opened before the old writer is closed, so if the open fails the
        /// listener keeps writing to the current file instead of losing its writer. FileMode.Append
        /// creates a missing file or continues an existing one.
        /// </summary>
        private void StartNewTraceFile(string fileName)
        {
            try
            {
                FileStream s = new FileStream(fileName, FileMode.Append);
                this.Writer.Close();
                // A StreamWriter built on a stream writes UTF-8 without a byte order mark, the
                // same encoding EnsureWriter uses.
                this.Writer = new StreamWriter(s);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Raises suffix to the largest number found among files starting with the base name, plus
        /// the current date part when useDateTime is on, so numbering continues. Example: with
        /// trace_00002.svclog and trace_00005.svclog present, suffix becomes 5. It never lowers
        /// suffix.
        /// </summary>
        private void CheckSuffix()
        {
            // The date part uses dateTimeFormatString and the current time, so only files of the
            // current period are counted.
            string[] files = Directory.GetFiles(Path.GetDirectoryName(baseFileName), Path.GetFileNameWithoutExtension(baseFileName) + (useDateTime ? DateTime.Now.ToString(dateTimeFormatString) : string.Empty) + "*");
            int i;
            foreach (string f in files)
            {
                Match m = logfileSuffixExpression.Match(f);
                if (m != null && m.Groups.Count >= 1)
                {
                    // Files whose name has no "_digits." part give an empty group, fail TryParse
                    // and are skipped.
                    if (int.TryParse(m.Groups[SuffixName].Value, out i))
                    {
                        if (i >= suffix)
                        {
                            suffix = i;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only this listener's logs count (base name, anything, extension), so other files in the
        /// folder and the .gz archives are left alone. The original is deleted only when Compress
        /// reports success.
        /// </summary>
        private void CompressOldLogs()
        {
            DirectoryInfo dirInfo = new DirectoryInfo(Path.GetDirectoryName(baseFileName));
            DateTime now = DateTime.Now;
            foreach (FileInfo fi in dirInfo.GetFiles(Path.GetFileNameWithoutExtension(baseFileName) + "*" + Path.GetExtension(baseFileName)))
            {
                // Age runs from the last write, so a file written within the span is left alone.
                if (now - fi.LastWriteTime > compressTimeSpan)
                {
                    // try to compress log file
                    if (fi.Compress())
                    {
                        // if compressed successfully, delete it
                        try
                        {
                            // Deleting is separate from compressing, so a compressed file that
                            // cannot be deleted stays beside its archive and the error goes to
                            // standard error.
                            fi.Delete();
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine(e.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With the default MaxValue, the age comparison is never true, so nothing is deleted
        /// unless DeleteLogsOlderThanTimeSpan is set. Only this listener's logs and their archives
        /// (base name, anything) count.
        /// </summary>
        private void DeleteOldLogs()
        {
            DirectoryInfo dirInfo = new DirectoryInfo(Path.GetDirectoryName(baseFileName));
            DateTime now = DateTime.Now;
            foreach (FileInfo fi in dirInfo.GetFiles(Path.GetFileNameWithoutExtension(baseFileName) + "*"))
            {
                // Example: with DeleteLogsOlderThanTimeSpan set to 30.00:00:00, a file last
                // written 31 days ago is deleted.
                if (now - fi.LastWriteTime > deleteTimeSpan)
                {
                    try
                    {
                        fi.Delete();
                    }
                    catch (Exception e)
                    {
                        // A file that cannot be deleted is reported and skipped; the loop goes on
                        // with the rest.
                        Console.Error.WriteLine(e.Message);
                    }
                }
            }
        }

        private void HandleOldLogs()
        {
            // Deleting runs before compressing, so files past the delete age are removed rather
            // than compressed first.
            DeleteOldLogs();
            CompressOldLogs();
        }

        /// <summary>
        /// Builds the next log path: base name, optional timestamp, underscore, suffix padded to
        /// five digits, then the extension. Example: logs\trace.svclog with no date and suffix 12
        /// gives logs\trace_00012.svclog; suffixes above 99999 keep all their digits.
        /// </summary>
        private string GetFileName()
        {
            if (newLogOnStart && !newLogStarted)
            {
                // only use.startTime on start up
                newLogStarted = true;
                // Uses the start format, and only on the first call; later names use
                // dateTimeFormatString, and only while useDateTime is on.
                return Path.Combine(  Path.GetDirectoryName(baseFileName), 
                                    string.Format("{0}{1}_{2}{3}",
                                        Path.GetFileNameWithoutExtension(baseFileName),
                                        DateTime.Now.ToString(startDateTimeFormatString),
                                        suffix.ToString().PadLeft(5, '0'),
                                        Path.GetExtension(baseFileName)));
            }

            return Path.Combine(Path.GetDirectoryName(baseFileName),
                                string.Format("{0}{1}_{2}{3}",
                                    Path.GetFileNameWithoutExtension(baseFileName),
                                    (useDateTime ? DateTime.Now.ToString(dateTimeFormatString) : string.Empty),
                                    suffix.ToString().PadLeft(5, '0'),
                                    Path.GetExtension(baseFileName)));
        }

        /// <summary>
        /// Called before every write. The first call reads configuration and opens the first
        /// numbered file. Later calls roll only when the time or size rule says so. When no log
        /// file can be opened there is nothing to roll, and the base writes nothing either.
        /// </summary>
        private void DoRollCheck()
        {
            // EnsureWriter returns false only when no file could be opened; it then clears
            // baseFileName, so every later call returns here at once.
            if (!this.EnsureWriter())
            {
                return;
            }

            // 1st time called, do initilaization stuff.
            if (!initialized)
            {
                // Initialize already opens the numbered file; the roll check below still runs on
                // this same first write.
                this.Initialize(baseFileName);
            }

            // roll if neccessary.
            if (ShouldRollLog())
            {
                // Cleanup happens only when a roll happens, and before the new file is opened.
                HandleOldLogs();

                StartNewTraceFile(GetFileName());
            }
        }

        /// <summary>
        /// Parses each configured attribute into its field, falling back to defaults, and turns bad
        /// values into ConfigurationErrorsException, so misconfiguration surfaces on the first
        /// write or property get. Values too large to parse become the maximum instead of an error.
        /// </summary>
        private void ReadAttributes()
        {
            {
                if (Attributes.ContainsKey(MaxFileSizeAttribute))
                {
                    try
                    {
                        // Example: "25" gives 25 × 1,048,576 = 26,214,400 bytes.
                        maxSize = long.Parse(Attributes[MaxFileSizeAttribute]) * bytesInMB;
                    }
                    catch(FormatException fe)
                    {
                        throw new ConfigurationErrorsException(string.Format("RALSANOXmlWriterTraceListener Cannot parse {0} value: {1}", MaxFileSizeAttribute, Attributes[MaxFileSizeAttribute]), fe);
                    }
                    catch (OverflowException)
                    {
                        // A number too big for long is taken as no size limit.
                        maxSize = long.MaxValue;
                    }
                    catch (Exception e)
                    {
                        throw new ConfigurationErrorsException("RALSANOXmlWriterTraceListener Configuration Exception", e);
                    }
                }
                else
                {
                    maxSize = DefaultMaxSizeMB * bytesInMB;
                }

                // Datetime format doesn't really need to be configurable
                if (Attributes.ContainsKey(StartDateTimeFormatStringAttribute))
                {
                    try
                    {
                        startDateTimeFormatString = Attributes[StartDateTimeFormatStringAttribute];
                        // Formatting the current time once tries the pattern here, so a pattern
                        // that throws fails as a configuration error rather than during a roll.
                        DateTime.Now.ToString(startDateTimeFormatString);
                        // Setting a start format also turns on dated file names and time-based
                        // rolling for later files.
                        useDateTime = true;
                    }
                    catch(FormatException fe)
                    {
                        throw new ConfigurationErrorsException(string.Format("RALSANOXmlWriterTraceListener Cannot parse {0} value: {1}", StartDateTimeFormatStringAttribute, Attributes[StartDateTimeFormatStringAttribute]), fe);
                    }
                }
                else
                {
                    // Default is the culture's sortable pattern with colons removed, so the stamp
                    // has no colon, which Windows file names cannot contain.
                    startDateTimeFormatString = CultureInfo.CurrentCulture.DateTimeFormat.SortableDateTimePattern.Replace(":", string.Empty);
                }

                // Datetime format doesn't really need to be configurable
                if (Attributes.ContainsKey(DateTimeFormatStringAttribute))
                {
                    try
                    {
                        dateTimeFormatString = Attributes[DateTimeFormatStringAttribute];
                        DateTime.Now.ToString(dateTimeFormatString);
                        useDateTime = true;
                    }
                    catch (FormatException fe)
                    {
                        throw new ConfigurationErrorsException(string.Format("RALSANOXmlWriterTraceListener Cannot parse {0} value: {1}", DateTimeFormatStringAttribute, Attributes[DateTimeFormatStringAttribute]), fe);
                    }
                }
                else
                {
                    dateTimeFormatString = CultureInfo.CurrentCulture.DateTimeFormat.SortableDateTimePattern.Replace(":", string.Empty);
                }

                if (Attributes.ContainsKey(RollLogTimeSpanAttribute))
                {
                    try
                    {
                        // Accepts TimeSpan text such as "01:00:00" for one hour or "1.00:00:00"
                        // for one day; GetRollTime uses it to place rollTime.
                        rollInterval = TimeSpan.Parse(Attributes[RollLogTimeSpanAttribute]);
                    }
                    catch (FormatException fe)
                    {
                        throw new ConfigurationErrorsException(string.Format("RALSANOXmlWriterTraceListener Cannot parse {0} value: {1}", RollLogTimeSpanAttribute, Attributes[RollLogTimeSpanAttribute]), fe);
                    }
                    catch (OverflowException)
                    {
                        // An interval too large to represent means no interval roll.
                        rollInterval = TimeSpan.MaxValue;
                    }
                    catch (Exception e)
                    {
                        throw new ConfigurationErrorsException("RALSANOXmlWriterTraceListener Configuration Exception", e);
                    }
                }

                if (Attributes.ContainsKey(NewLogOnStart))
                {
                    try
                    {
                        // "yes" is taken before bool.Parse, which accepts "true" and "false" in any
                        // case. Any other text, such as "no", fails Parse and becomes a
                        // configuration error.
                        newLogOnStart = Attributes[NewLogOnStart].Equals("yes", StringComparison.OrdinalIgnoreCase) || bool.Parse(Attributes[NewLogOnStart]);
                        if (!newLogOnStart)
                        {
                            newLogOnStart = Attributes[NewLogOnStart].Equals("true", StringComparison.OrdinalIgnoreCase) ||
                                            Attributes[NewLogOnStart].Equals("yes", StringComparison.OrdinalIgnoreCase);
                        }
                   }
                    catch (FormatException fe)
                    {
                        throw new ConfigurationErrorsException(string.Format("RALSANOXmlWriterTraceListener Cannot parse {0} value: {1}", NewLogOnStart, Attributes[NewLogOnStart]), fe);
                    }
                    catch (Exception e)
                    {
                        throw new ConfigurationErrorsException("RALSANOXmlWriterTraceListener Configuration Exception", e);
                    }
                }

                if (Attributes.ContainsKey(RollAtMidnightAttribute))
                {
                    try
                    {
                        // Same rule as NewLogOnStart: "yes", or "true"/"false" in any casing, is
                        // accepted; other text is a configuration error.
                        rollAtMidnight = Attributes[RollAtMidnightAttribute].Equals("yes", StringComparison.OrdinalIgnoreCase) || bool.Parse(Attributes[RollAtMidnightAttribute]);
                        if (!rollAtMidnight)
                        {
                            rollAtMidnight = Attributes[RollAtMidnightAttribute].Equals("true", StringComparison.OrdinalIgnoreCase) ||
                                             Attributes[RollAtMidnightAttribute].Equals("yes", StringComparison.OrdinalIgnoreCase);
                        }
                    }
                    catch (FormatException fe)
                    {
                        throw new ConfigurationErrorsException(string.Format("RALSANOXmlWriterTraceListener Cannot parse {0} value: {1}", RollAtMidnightAttribute, Attributes[RollAtMidnightAttribute]), fe);
                    }
                    catch (Exception e)
                    {
                        throw new ConfigurationErrorsException("RALSANOXmlWriterTraceListener Configuration Exception", e);
                    }
                }

                if (Attributes.ContainsKey(CompressAfterTimeSpan))
                {
                    try
                    {
                        // Same TimeSpan text as RollLogTimeSpan; files not written for longer than
                        // this are compressed when old logs are handled.
                        compressTimeSpan = TimeSpan.Parse(Attributes[CompressAfterTimeSpan]);
                    }
                    catch (FormatException fe)
                    {
                        throw new ConfigurationErrorsException(string.Format("RALSANOXmlWriterTraceListener Cannot parse {0} value: {1}", CompressAfterTimeSpan, Attributes[CompressAfterTimeSpan]), fe);
                    }
                    catch (OverflowException)
                    {
                        compressTimeSpan = TimeSpan.MaxValue;
                    }
                    catch (Exception e)
                    {
                        throw new ConfigurationErrorsException("RALSANOXmlWriterTraceListener Configuration Exception", e);
                    }
                }

                if (Attributes.ContainsKey(DeleteAfterTimeSpan))
                {
                    try
                    {
                        deleteTimeSpan = TimeSpan.Parse(Attributes[DeleteAfterTimeSpan]);
                    }
                    catch (FormatException fe)
                    {
                        throw new ConfigurationErrorsException(string.Format("RALSANOXmlWriterTraceListener Cannot parse {0} value: {1}", DeleteAfterTimeSpan, Attributes[DeleteAfterTimeSpan]), fe);
                    }
                    catch (OverflowException)
                    {
                        deleteTimeSpan = TimeSpan.MaxValue;
                    }
                    catch (Exception e)
                    {
                        throw new ConfigurationErrorsException("RALSANOXmlWriterTraceListener Configuration Exception", e);
                    }
                }
            
                // Set only after every attribute parsed, so a configuration error leaves it false
                // and the next property get parses again.
                readAttributes = true;

                // Sets the first rollTime from the current time and the values just read.
                GetRollTime();
            }
        }


        /// <summary>
        /// Puts rollTime at now plus rollInterval, or at the coming midnight when midnight rolling
        /// is on and that is sooner.
        /// </summary>
        private void GetRollTime()
        {
            DateTime n = DateTime.Now;
            try
            {
                // Adding TimeSpan.MaxValue, the default, goes past DateTime.MaxValue and throws,
                // so the catch uses the latest possible time instead.
                rollTime = n + rollInterval;
            }
            catch (ArgumentOutOfRangeException)
            {
                rollTime = DateTime.MaxValue;
            }

            // This is done after the rollInterval to override it
            if (rollAtMidnight)
            {
                // Midnight at the start of tomorrow, local time. Example: at 15:30 with a one-hour
                // interval rollTime stays 16:30; with a twelve-hour interval, 03:30 tomorrow is
                // replaced by midnight.
                DateTime nextMidnight = new DateTime(n.Year, n.Month, n.Day, 0, 0, 0).AddDays(1);
                if (rollTime.CompareTo(nextMidnight) > 0)
                {
                    rollTime = nextMidnight;
                }
                // Midnight rolling needs dated file names, since a time roll resets suffix to 0.
                useDateTime = true;
            }

        }

        #region Public Properties

        /// <summary>
        /// Like the other public properties here, the getter parses the configuration on first use;
        /// the setter only stores the value and runs neither ReadAttributes nor GetRollTime.
        /// </summary>
        public string DateTimeFormatString
        {
            get
            {
                if (!readAttributes)
                {
                    this.ReadAttributes();
                }

                return dateTimeFormatString;
            }
            set
            {
                dateTimeFormatString = value;
            }
        }

        /// <summary>
        /// Value in bytes, the unit ShouldRollLog compares against the file length.
        /// </summary>
        public long MaxFileSize
        {
            get
            {
                if (!readAttributes)
                {
                    this.ReadAttributes();
                }

                return maxSize;
            }
            set
            {
                maxSize = value;
            }
        }

        /// <summary>
        /// Setting this moves rollTime only when GetRollTime next runs, on the next time roll or
        /// the first ReadAttributes.
        /// </summary>
        public bool RollAtMidnight
        {
            get
            {
                if (!readAttributes)
                {
                    this.ReadAttributes();
                }

                return rollAtMidnight;
            }
            set
            {
                rollAtMidnight = value;
            }
        }

        public TimeSpan RollLogInterval
        {
            get
            {
                if (!readAttributes)
                {
                    this.ReadAttributes();
                }

                return rollInterval;
            }
            set
            {
                rollInterval = value; 
            }
        }

        public TimeSpan DeleteTimeSpan
        {
            get
            {
                if (!readAttributes)
                {
                    this.ReadAttributes();
                }

                return deleteTimeSpan;
            }
            set
            {
                deleteTimeSpan = value;
            }
        }
        public TimeSpan CompressTimeSpan
        {
            get
            {
                if (!readAttributes)
                {
                    this.ReadAttributes();
                }

                return compressTimeSpan;
            }
            set
            {
                compressTimeSpan = value;
            }
        }

        /// <summary>
        /// Configuration attributes outside this list are rejected by the trace configuration;
        /// LogSuffix is not among them.
        /// </summary>
        protected override string[] GetSupportedAttributes()
        {
            return new string[] {   MaxFileSizeAttribute,
                                    DateTimeFormatStringAttribute,
                                    StartDateTimeFormatStringAttribute,
                                    NewLogOnStart,
                                    RollLogTimeSpanAttribute, 
                                    RollAtMidnightAttribute,
                                    CompressAfterTimeSpan,
                                    DeleteAfterTimeSpan};
        }
        #endregion Public Properties

        #region XmlWriterTraceListener methods

        /// <summary>
        /// Each write and trace override follows one pattern: DoRollCheck first, so the entry lands
        /// in the file chosen for it, then the base method formats and writes it.
        /// </summary>
        public override void Fail(string message)
        {
            DoRollCheck();
            base.Fail(message);
        }

        public override void Fail(string message, string detailMessage)
        {
            DoRollCheck();
            base.Fail(message, detailMessage);
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            DoRollCheck();
            base.TraceData(eventCache, source, eventType, id, data);
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, params object[] data)
        {
            DoRollCheck();
            base.TraceData(eventCache, source, eventType, id, data);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id)
        {
            DoRollCheck();
            base.TraceEvent(eventCache, source, eventType, id);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            DoRollCheck();
            base.TraceEvent(eventCache, source, eventType, id, format, args);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            DoRollCheck();
            base.TraceEvent(eventCache, source, eventType, id, message);
        }

        public override void TraceTransfer(TraceEventCache eventCache, string source, int id, string message, Guid relatedActivityId)
        {
            DoRollCheck();
            base.TraceTransfer(eventCache, source, id, message, relatedActivityId);
        }

        public override void Write(object o)
        {
            DoRollCheck();
            base.Write(o);
        }

        public override void Write(object o, string category)
        {
            DoRollCheck();
            base.Write(o, category);
        }

        public override void Write(string message)
        {
            DoRollCheck();
            base.Write(message);
        }

        public override void Write(string message, string category)
        {
            DoRollCheck();
            base.Write(message, category);
        }

        public override void WriteLine(object o)
        {
            DoRollCheck();
            base.WriteLine(o);
        }

        public override void WriteLine(object o, string category)
        {
            DoRollCheck();
            base.WriteLine(o, category);
        }

        public override void WriteLine(string message)
        {
            DoRollCheck();
            base.WriteLine(message);
        }

        public override void WriteLine(string message, string category)
        {
            DoRollCheck();
            base.WriteLine(message, category);
        }

        #endregion XmlWriterTraceListener methods

        /// <summary>
        /// Opens a writer on baseFileName when none exists, appending, with UTF-8 without a byte
        /// order mark and a 4,096-byte buffer. Returns true when a writer exists afterwards.
        /// </summary>
        internal bool EnsureWriter()
        {
            bool hasWriter = true;
            if (Writer == null)
            {
                hasWriter = false;
                if (baseFileName == null)
                {
                    return hasWriter;
                }

                Encoding encoding = new UTF8Encoding(false);

                string path = Path.GetFullPath(baseFileName);
                string directoryName = Path.GetDirectoryName(path);
                string fileName = Path.GetFileName(path);
                // Two attempts: if the file is in use, the second tries a GUID-prefixed name in
                // the same folder, e.g. trace.svclog becomes <guid>trace.svclog; access and other
                // errors stop at once.
                for (int i = 0; i < 2; i++)
                {
                    try
                    {
                        Writer = new StreamWriter(path, true, encoding, 0x1000);
                        hasWriter = true;
                    }
                    catch (IOException)
                    {
                        fileName = Guid.NewGuid().ToString() + fileName;
                        path = Path.Combine(directoryName, fileName);
                        continue;
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                    break;
                }

                if (!hasWriter)
                {
                    // Clearing the name makes every later call return false at once, so writes
                    // stop trying to open a file.
                    baseFileName = null;
                }
            }
            return hasWriter;
        }
    }
}
