/*
 * EntitiesSettingsProvider is a settings provider that stores its values as Setting rows in the
 * database. Each row keeps the name, the value as text, and a linked SettingsType row naming the
 * runtime type. Reads fill the base class's settingsData dictionary from every row. Writes update
 * that dictionary, then update or insert rows and save them together.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using NLog;
using CallaTo;

namespace Ralsano.Clarinet.DataAccess
{
    public class EntitiesSettingsProvider : DictionarySettingsProvider
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Left empty, so the settings context plays no part in how values are loaded.
        /// </summary>
        protected override void ExamineContext(SettingsContext context)
        {
        }

        /// <summary>
        /// Each row's type is resolved from its stored type name. If one row fails, a warning is
        /// logged and loading carries on with the rest, so one bad row never stops the others.
        /// </summary>
        protected override void PopulateSettings()
        {
            using (var db = new RalsanoClarinetEntities())
            {
                foreach (var setting in db.Settings)
                {
                    try
                    {
                        DeserializeSetting(setting.Name, setting.Value, Type.GetType(setting.SettingsType.Type));
                    }
                    catch (Exception e)
                    {
                        log.WarnException("Populate Settings failed for " + setting.Name, e);
                    }
                }
            }
        }

        public override string Name
        {
            get
            {
                return "EntitiesSettingsProvider";
            }
        }

        /// <summary>
        /// The dictionary is updated before any database work, so in-memory reads see the new value
        /// even if that row's write fails. A null PropertyValue fails at ToString, and the error is
        /// caught and logged. A single SaveChanges at the end writes the whole batch.
        /// </summary>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            using (var db = new RalsanoClarinetEntities())
            {
                foreach (SettingsPropertyValue value in collection)
                {
                    try
                    {
                        // make sure the local dictionary always is updated
                        settingsData[value.Name] = value.PropertyValue;

                        Setting setting = db.Settings.Where(config => config.Name == value.Name).FirstOrDefault();
                        if (setting != null)
                        {
                            setting.Value = value.PropertyValue.ToString();
                            UpdateSettingsType(value, setting, db);
                        }
                        else
                        {
                            setting = new Setting();
                            setting.Name = value.Name;
                            setting.Value = value.PropertyValue.ToString();
                            UpdateSettingsType(value, setting, db);
                            db.Settings.Add(setting);
                        }
                    }
                    catch (Exception e)
                    {
                        log.WarnException("SetPropertyValues " + value.Name, e);
                    }
                }
                var rowsWritten = db.SaveChanges();
                log.Debug("{0} rows written", rowsWritten);
            }
        }

        /// <summary>
        /// The type name comes from the value's runtime type, for example System.Int32 for an int.
        /// Nothing changes when the setting already points at a matching type.
        /// </summary>
        private void UpdateSettingsType(SettingsPropertyValue value, Setting setting, RalsanoClarinetEntities db)
        {
            string typeString = value.PropertyValue.GetType().ToString();

            if (setting.SettingsType != null && setting.SettingsType.Type == typeString) return;

            // Types added earlier in this same batch are not yet saved, so the database query
            // alone would miss them. Checking Local first stops two settings of one new type from
            // creating two SettingsType rows.
            SettingsType type = db.SettingsTypes.Local.Where(st => st.Type == typeString).FirstOrDefault();
            if (type == null)
            {
                type = db.SettingsTypes.Where(st => st.Type == typeString).FirstOrDefault();
            }
            if (type == null)
            {
                type = new SettingsType();
                type.Type = typeString;
                db.SettingsTypes.Add(type);
                setting.SettingsType = type;
            }
            else
            {
                setting.SettingsType = type;
            }
        }

        /// <summary>
        /// Loads from the database only while the dictionary is empty. With no stored settings,
        /// every call queries again.
        /// </summary>
        public IDictionary<string, object> GetAllSettings()
        {
            if (settingsData.Count == 0)
            {
                PopulateSettings();
            }
            return settingsData;
        }
    }
}
