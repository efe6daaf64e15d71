using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace CallaTo
{
    /// <summary>
    /// Implementation of the SettingsProvider which uses a Dictionary to store its settings.  This abstract class must be subclassed.
    /// The subclassed class must override the ExamineContext and PopulateSettings methods to supply the settings.
    /// See the XElementDataContextSettingsProvider class for an example.
    /// </summary>
    public abstract class DictionarySettingsProvider : System.Configuration.SettingsProvider
    {
        /// <summary>
        /// Overide this method to specify the source for the settings.
        /// </summary>
        /// <param name="context"></param>
        protected abstract void ExamineContext(SettingsContext context);
        
        /// <summary>
        /// Reads the settings from the settings source into settingsData.
        /// </summary>
        protected abstract void PopulateSettings();

        /// <summary>
        /// Keyed by setting name. Holds raw strings after a file load, converted objects after a
        /// database load, and live property values after a save. GetPropertyValues hands whatever
        /// is stored to SerializedValue.
        /// </summary>
        protected Dictionary<string, object> settingsData;

        /// <summary>
        /// Called when the class is instantiated.  It will call into the virtual method InitSettingsProvider.
        /// </summary>
        protected DictionarySettingsProvider() : base()
        {
            // This virtual call runs from the constructor. An override runs before the subclass
            // constructor body, though the subclass field initializers have already run.
            InitSettingsProvider();
        }

        /// <summary>
        /// Called by the constructor.  By default it will instantiate an empty dictionary to store the settings.
        /// </summary>
        protected virtual void InitSettingsProvider()
        {
            //  Initialize the dictionary to store values.
            settingsData = new System.Collections.Generic.Dictionary<string, object>();
        }

        /// <summary>
        /// Get the settings from the settings source.  This method will call ExamineContext as the first step
        /// </summary>
        /// <param name="context">SettingsContext that is provided by the caller.  Descendant classes will examine the context for settings.</param>
        /// <param name="collection">SettingsPropertyCollection which represents all of the settings that the application can provide.</param>
        /// <returns>SettingsPropertyValueCollection</returns>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            //  Examine the settings contet for relevant settings.
            ExamineContext(context);

            //  Do the settings provider specific logic to get the applicaton settings and place them into the dictionary.
            PopulateSettings();

            //  Convert the stored values into values suitable for reading out of the SettingsProvider.
            SettingsPropertyValueCollection returnCollection = new SettingsPropertyValueCollection();
            // settingsData is never cleared here, so keys from an earlier load or save stay and
            // still answer if the source no longer holds them.
            foreach (SettingsProperty setting in collection)
            {
                SettingsPropertyValue o = new SettingsPropertyValue(setting);
                // Freshly loaded values are not marked as changed.
                o.IsDirty = false;
                try
                {
                    // A missing key throws KeyNotFoundException. The catch leaves SerializedValue
                    // unset, so the property keeps its default value and the loop goes on.
                    o.SerializedValue = settingsData[setting.Name];
                }
                catch (Exception ex) 
                {
                    Trace.TraceWarning("Key not found. " + o.Name + "\n" + ex.ToString());
                }
                returnCollection.Add(o);
            }

            return returnCollection;
        }

        /// <summary>
        /// Initialize the name of the provider.
        /// </summary>
        /// <param name="name">string represenging the name of the provider.</param>
        /// <param name="config">Optional set of configuration options provided by the Settings class.</param>
        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            //  Description of the provider.
            base.Initialize(this.ApplicationName, config);
        }

        /// <summary>
        /// This name is fixed; the name passed to Initialize does not change it.
        /// </summary>
        public override string Name 		
        {
            get
            {
                return "DataContextSettingsProvider";
            }
        }

        public override string ApplicationName 
        {
            get 
            {
                // This is the module of the assembly holding this code, not of the calling
                // application. The setter ignores assignments.
                return System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].Name;
            }
            set{}
        }
        protected virtual void DeserializeSetting(string name, string value, Type type) 
        {
            TypeConverter converter = TypeDescriptor.GetConverter(type);
            // Both directions are required so the value can be read from and written back to text.
            if (converter != null && converter.CanConvertTo(typeof(System.String)) &&
                converter.CanConvertFrom(typeof(System.String)))
            {
                // Uses the invariant culture, so "1.5" parses the same whatever the thread's
                // locale.
                object o = converter.ConvertFromInvariantString(value);
                settingsData[name] = o;
            }
            else
            {
                // An unconvertible value is logged and left out of settingsData, so that property
                // falls back to its default.
                Trace.TraceError("No conversion exists for {0} with type {1}", value, type.FullName);
            }
        }
    }



    ///<summary>
    ///XElementDataContextSettingsProvider.  Provides a SettingsProvider for Application.Settings where the XElement to read the settings from is specified in the SettingsContext
    ///using the key "Settings".
    ///When it writes back out, it will write to the XElement specified by the SettingsContext.  It will store the properties as Setting elements 
    ///that look like 
    ///<code>
    ///<Setting name="Setting1">Value1</Setting>
    ///</code>
    /// </summary>
    public class XElementDataContextSettingsProvider : DictionarySettingsProvider
    {
        //  The XElement which stores the settings.
        public XElement Settings { get; set; }

        //  Override ExamineContext to populate the Settings property from the SettingsContext
        protected override void ExamineContext(SettingsContext context)
        {
            if (context.Contains("Settings"))
            {
                // A value that is not an XElement leaves Settings null, and PopulateSettings then
                // starts from an empty element. Without the key, the element from an earlier call
                // stays.
                this.Settings = context["Settings"] as XElement;
            }
        }

        //  Read the Settings from the Settings property and populate settingsData
        protected override void PopulateSettings()
        {
            try
            {
                if (this.Settings == null)
                {
                    this.Settings = new XElement("Settings");
                }
                // Each setting is kept as the raw element text, and conversion is left to
                // SettingsPropertyValue. A duplicate name overwrites the earlier one. A missing
                // name attribute is stored under the empty string.
                foreach (var setting in this.Settings.Elements("Setting"))
                {
                    string name = GetAttributeValue(setting, "name");
                    string value = setting.Value;
                    this.settingsData[name] = value;
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(e.Message);
                throw e;
            }
        }

        private string GetAttributeValue(XElement el, string p)
        {
            XAttribute attribute = el.Attribute(p);
            if (attribute != null)
            {
                return attribute.Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Name of the Provider
        /// </summary>
        public override string Name
        {
            get
            {
                return "XElementDataContextSettingsProvider";
            }
        }


        /// <summary>
        /// Set property values.  Values that differ from their defaults are written into the Settings XElement.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="collection"></param>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            //  Write the values to a XML document.
            // Iterate through the settings set, and save the values into the XElement
            foreach (SettingsPropertyValue value in collection)
            {
                try
                {
                    // Defaults are not written, and an element saved earlier under this name is
                    // left as it was.
                    if (value.UsingDefaultValue)
                    {
                        //  If this uses the default value, we don't need to save it in the Settings file.
                        continue;
                    }
                    // Save/update settings data
                    this.settingsData[value.Name] = value.PropertyValue;

                    // Load settings and locate appropriate setting element, if any.
                    XElement settingElement = this.Settings.Elements("Setting").FirstOrDefault(e => !e.Attributes("name").Where(x => x.Value.Equals(value.Name)).Count().Equals(0));
                    // Takes the first Setting element whose name attribute matches, and appends a
                    // new one when none exists.
                    if (settingElement == null)
                    {
                        settingElement = new XElement("Setting");
                        settingElement.SetAttributeValue("name", value.Name);
                        this.Settings.Add(settingElement);
                    }

                    // Convert property value to string representation (serialize it).
                    string serializedValue = value.SerializedValue as string;
                    
                    // Binary-serialized values arrive as byte[] and are stored as Base64 text.
                    if (serializedValue == null &&
                        value.Property.SerializeAs == SettingsSerializeAs.Binary)
                    {
                        byte[] binary = value.SerializedValue as byte[];
                        if (binary != null)
                        {
                            serializedValue = System.Convert.ToBase64String(binary);
                        }
                    }
                    // A null serialized value is written as an empty element.
                    if (serializedValue == null)
                    {
                        serializedValue = string.Empty;
                    }

                    // Update the setting element's value.
                    settingElement.Value = serializedValue;
                }
                catch (Exception ex)
                {
                    // A failure on one setting is logged, and the rest are still saved.
                    Trace.TraceWarning("Key not found. " + value.Name + "\n" + ex.ToString());

                }
            }
        }
    }

    
    /// <summary>
    /// Class implements SettingsProvider with an XML file that is rooted in the Application Settings folder with the key "SettingsUri";
    /// This allows you to store settings in a file that is isolated from the users desktop profile in a singular location. 
    /// It should be used ONLY in cases where a single IL security token is used to run it.  Otherwise you would have privelege escalation problems.
    /// </summary>
    public class XmlFileDataContextSettingsProvider : XElementDataContextSettingsProvider
    {
        public string SettingsUri { get; set; }

        protected override void ExamineContext(SettingsContext context)
        {
            if (context.Contains("SettingsUri"))
            {
                // Once set, SettingsUri persists across calls when later contexts omit the key.
                SettingsUri = context["SettingsUri"].ToString();
            }
            if (string.IsNullOrEmpty(SettingsUri))
            {
                // The default location is Settings.xml in the application's base directory.
                SettingsUri = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.xml");
            }
            // Overwrites any Settings entry in the context so the base class picks up the file
            // contents. A missing or unreadable file yields null, and the base then starts from an
            // empty element.
            context["Settings"] = ReadFromUri();
            //  Call my base class and look for the Settings key in the context.
            base.ExamineContext(context);
        }


        protected virtual XElement ReadFromUri()
        {
            XElement xml = null;
            if (File.Exists(SettingsUri))
            {
                try
                {
                    xml = XElement.Load(SettingsUri);
                }
                catch (Exception ex)
                {
                    // A file that fails to parse is treated as absent, and the next save
                    // overwrites it with the settings then in memory.
                    Trace.TraceError("Error loading settings. " + ex.Message);
                }
            }
            return xml;
        }

        /// <summary>
        /// Reads the settings from the XElement taken from a XML file, then save the results back out to the same Uri.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="collection"></param>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            //  Write the values to a XML document.
            base.SetPropertyValues(context, collection);
            // The whole element is rewritten on every SetPropertyValues call.
            SaveToUri();
        }

        protected virtual void SaveToUri() 
        {
            if (!string.IsNullOrEmpty(this.SettingsUri))
            {
                this.Settings.Save(SettingsUri);
            }

        }
        /// <summary>
        /// Name of the Provider
        /// </summary>
        public override string Name
        {
            get
            {
                return "XmlFileDataContextSettingsProvider";
            }
        }
    }

    /// <summary>
    /// Implements SettingsProvider with an encrypted XML file that is rooted in the Application Settings folder with the key "SettingsUri" + the keys "Key" and "IV"
    /// These are the key's that will protect your settings file from prying eyes. For this to be useful, the Key and IV should come from an unexpected place.
    /// </summary>
    public class EncryptedFileDataContextSettingsProvider : XmlFileDataContextSettingsProvider
    {
        SymetricEncryptorHelper encryptionHelper;
        public byte[] Key { get; set; }
        public byte[] IV { get; set; }
        protected override void ExamineContext(SettingsContext context)
        {
            // Key and IV persist across calls, so a later context may omit them once they are set.
            if (context.Contains("Key"))
            {
                this.Key = context["Key"] as byte[];
            }
            if (context.Contains("IV"))
            {
                this.IV = context["IV"] as byte[];
            }
            //  Validate that we have both.

            if (Key == null)
            {
                throw new ArgumentNullException("Key");
            }
            if (IV == null)
            {
                throw new ArgumentNullException("IV");
            }

            // This is only set when the caller gives no path, so the default here is Settings.ecx
            // rather than Settings.xml.
            if (!context.Contains("SettingsUri"))
            {
                context["SettingsUri"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.ecx");
            }

            // The helper is built before base.ExamineContext, because that calls ReadFromUri,
            // which needs it to decrypt.
            encryptionHelper = new SymetricEncryptorHelper(Key, IV);
            //  Call my base class and look for the Settings key in the context.
            base.ExamineContext(context);

        }

        protected override System.Xml.Linq.XElement ReadFromUri()
        {
            XElement xml = null;
            if (File.Exists(SettingsUri))
            {
                byte[] encoded = File.ReadAllBytes(SettingsUri);
                // Unlike the plain file reader, decryption and parse failures are not caught here
                // and reach the caller.
                using (MemoryStream outputStream = new MemoryStream(this.encryptionHelper.Decrypt(encoded)))
                {
                    xml = XElement.Load(outputStream);
                }
            }
            return xml;
        }

        protected override void SaveToUri()
        {
            if (!string.IsNullOrEmpty(this.SettingsUri))
            {
                // Stored as the encrypted UTF-8 text of the element, with no XML declaration.
                File.WriteAllBytes(SettingsUri, encryptionHelper.Encrypt(System.Text.Encoding.UTF8.GetBytes(this.Settings.ToString())));
            }
        }

        /// <summary>
        /// Name of the Provider
        /// </summary>
        public override string Name
        {
            get
            {
                return "EncryptedFileDataContextSettingsProvider";
            }
        }
        
    }

    public class EventArgs<T> : System.EventArgs
    {
        protected T m_value;

        /// <summary>
        /// Value stays default(T).
        /// </summary>
        public EventArgs()
        {

        }

        public EventArgs(T value)
        {
            m_value = value;
        }
        public virtual T Value
        {
            get { return m_value; }
        }
        public override string ToString()
        {
            return Convert.ToString(m_value);
        }
    }

    public class EventArgs<T, U> : EventArgs<T>
    {
        protected U m_value2;

        public EventArgs(T value, U value2)
        {
            m_value = value;
            m_value2 = value2;
        }

        /// <summary>
        /// Only forwards to the base getter.
        /// </summary>
        public override T Value
        {
            get
            {
                return base.Value;
            }
        }

        public U Value2
        {
            get { return m_value2; }
        }

        public override string ToString()
        {
            return String.Format("{0},{1}", m_value, m_value2);
        }

    }

}
