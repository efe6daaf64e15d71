using System;
using System.Configuration;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// This is the database name used by DatabaseExists and CreateDatabase.
/// </summary>
[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="Settings")]
public class SqlSettings : global::System.Data.Linq.DataContext
{
	
	/// <summary>
	/// Shared by all instances; the mapping comes from the attributes on SqlSettings and
	/// Configuration.
	/// </summary>
	private static global::System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
    public SqlSettings(string connection) : 
            base(connection, mappingSource)
    {
    }

    public SqlSettings(global::System.Data.IDbConnection connection) : 
            base(connection, mappingSource)
    {
    }

    public SqlSettings(string connection, global::System.Data.Linq.Mapping.MappingSource mappingSource) : 
            base(connection, mappingSource)
    {
    }

    public SqlSettings(global::System.Data.IDbConnection connection, global::System.Data.Linq.Mapping.MappingSource mappingSource) : 
            base(connection, mappingSource)
    {
    }

    /// <summary>
    /// Each row holds one setting's name, its text value and its type name.
    /// </summary>
    public Table<Configuration> Configuration
    {
        get
        {
            return this.GetTable<Configuration>();
        }
    }

	}

namespace CallaTo
{
    public class PasswordHelper
    {
        /// <summary>
        /// One shared cryptographic generator supplies all salts.
        /// </summary>
        private static RandomNumberGenerator random = RandomNumberGenerator.Create();

        /// <summary>
        /// Encodes the password using the HashAlgorithm supplied.
        /// </summary>
        /// <typeparam name="HashAlgo">The Hash Algorithm to be used to do the encoding.</typeparam>
        /// <param name="password">The password in a string format.</param>
        /// <param name="globalSalt">The global salt string that applies to all password entry (can be null).</param>
        /// <param name="localSalt">The local salt string that applies to this password only.</param>
        /// <returns>The encoded password hash together with its local salt.</returns>
        public static PasswordHash Encode<HashAlgo>(string password, byte[] globalSalt, byte[] localSalt) where HashAlgo : HashAlgorithm
        {
            // HashAlgo must itself declare a public static parameterless Create method. An
            // inherited one is not found, because FlattenHierarchy is not set.
            using (HashAlgorithm hashAlgorithm = (HashAlgorithm)typeof(HashAlgo).GetMethod("Create", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null).Invoke(null, null))
            {
                using (MemoryStream dataCombination = new MemoryStream())
                {
                    byte[] plainText = Encoding.UTF8.GetBytes(password); // data to encrypt
                    // The bytes are hashed in the order global salt, password, local salt. For
                    // global salt {1, 2}, password "ab" and local salt {9}, the hashed bytes are
                    // {1, 2, 0x61, 0x62, 9}. Changing this order changes every stored hash.
                    if (globalSalt != null)
                    {
                        dataCombination.Write(globalSalt, 0, globalSalt.Length);
                    }
                    dataCombination.Write(plainText, 0, plainText.Length);
                    if (localSalt != null)
                    {
                        dataCombination.Write(localSalt, 0, localSalt.Length);
                    }

                    // ComputeHash reads from the current position, which sits at the end after the
                    // writes. Without rewinding it would hash no bytes.
                    dataCombination.Seek(0, SeekOrigin.Begin);
                    return new PasswordHash(hashAlgorithm.ComputeHash(dataCombination), localSalt);
                }
            }
        }

        /// <summary>
        /// Encodes the password using the HashAlgorithm supplied.
        /// </summary>
        /// <typeparam name="HashAlgo">The Hash Algorithm to be used to do the encoding.</typeparam>
        /// <param name="password">The password in a string format.</param>
        /// <param name="globalSalt">The global salt string that applies to all password entry (can be null).</param>
        /// <param name="localSaltByteLength">The length in bytes of the random local salt to create.</param>
        /// <returns>The encoded password hash together with its local salt.</returns>
        public static PasswordHash Encode<HashAlgo>(string password, byte[] globalSalt, int localSaltByteLength) where HashAlgo : HashAlgorithm
        {
            // The new random salt is returned in the PasswordHash and must be stored with the hash
            // so it can be verified later.
            return Encode<HashAlgo>(password, globalSalt, CreateSalt(localSaltByteLength));
        }
        /// <summary>
        /// Verifies that the supplied password matches the hash stored in storedHash using the supplied algorithm.
        /// </summary>
        /// <typeparam name="HashAlgo">The HashAlgorithm to be used.</typeparam>
        /// <param name="password">The password supplied from the user.</param>
        /// <param name="storedHash">The encoded hash for the password stored in the database.</param>
        /// <param name="storedSalt">The salt used to encode this password the first time.</param>
        /// <param name="globalSalt">The global salt used to encode each password.</param>
        /// <returns>True if the passwords match.</returns>
        public static bool VerifyPassword<HashAlgo>(string password, byte[] storedHash, byte[] globalSalt, byte[] storedSalt) where HashAlgo : HashAlgorithm
        {
            // Recomputes the hash with the stored salt. Only the same algorithm, global salt and
            // salt reproduce the stored hash.
            PasswordHash calculatedHash = Encode<HashAlgo>(password, globalSalt, storedSalt);
            return calculatedHash.Equals(new PasswordHash(storedHash, storedSalt));
        }

        private static byte[] CreateSalt(int saltByteLength)
        {
            // A length of 0 gives an empty salt; a negative length throws OverflowException.
            byte[] data = new byte[saltByteLength];
            random.GetBytes(data);
            return data;
        }

    }
    public class PasswordHash
    {
        public byte[] Hash { get; private set; }
        public byte[] Salt { get; private set; }
        public PasswordHash(byte[] hash, byte[] salt)
        {
            this.Hash = hash;
            this.Salt = salt;
        }

        public override int GetHashCode()
        {
            return Hash.Hash();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PasswordHash))
            {
                return false;
            }
            PasswordHash that = (PasswordHash)obj; 
            // This is a reference comparison, since PasswordHash does not overload ==.
            if (this == that)
            {
                return true;
            }
            if (that == null)
            {
                return false;
            }
            // Two instances are equal only when both the salt bytes and the hash bytes match.
            if (Hash.Length != that.Hash.Length || Salt.Length != that.Salt.Length)
            {
                return false;
            }
            if (!Salt.SequenceEqual(that.Salt) || !this.Hash.SequenceEqual(that.Hash))
            {
                return false;
            }
            return true;
        }   
    }

    public class ConnectionStringDataContextSettingsProvider : DictionarySettingsProvider
    {
        public string ConnectionString { get; set; }
        /// <summary>
        /// Used when no connection string is set; see InitSettingsProvider.
        /// </summary>
        private string defaultConnectionString = "Data Source=Settings.sdf";
        protected override void ExamineContext(System.Configuration.SettingsContext context)
        {
            // Without the key, the connection string from an earlier call or the default stays in
            // use.
            if (context.Contains("ConnectionString"))
            {
                this.ConnectionString = context["ConnectionString"].ToString();
            }
        }

        protected override void PopulateSettings()
        {
            //reads the sql table populates the dictionary with key/value pairs
            try
            {
                using (SqlSettings settings = new SqlSettings(ConnectionString))
                {
                    // The database and its Configuration table are created on first use.
                    if (!settings.DatabaseExists())
                    {
                        settings.CreateDatabase();
                    }
                    foreach (Configuration config in settings.Configuration)
                    {
                        // The Type column holds the assembly-qualified type name written on save, so
                        // types outside the core library are found too. For example, Type
                        // "System.Int32, mscorlib, ..." with Value "42" is converted back to the int 42.
                        DeserializeSetting(config.Name, config.Value, Type.GetType(config.Type));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// Unlike the XElement provider, this stores values that equal their defaults as well.
        /// </summary>
        public override void SetPropertyValues(System.Configuration.SettingsContext context, System.Configuration.SettingsPropertyValueCollection collection)
        {
            //  Write the values to the database.
            using (SqlSettings settings = new SqlSettings(ConnectionString))
            {
                // Iterate through the settings set, and save the values into the Configuration table
                foreach (SettingsPropertyValue value in collection)
                {
                    try
                    {
                        // Save/update settings data
                        this.settingsData[value.Name] = value.PropertyValue;
                        // Locate the matching configuration row, if any.
                        Configuration config = settings.Configuration.Where(setting => setting.Name == value.Name).FirstOrDefault();
                        // A null PropertyValue throws on ToString. The catch logs it, and that
                        // setting is not stored.
                        if (config != null)
                        {
                            config.Value = value.PropertyValue.ToString();
                            config.Type = value.PropertyValue.GetType().AssemblyQualifiedName;
                        }
                        else
                        {
                            config = new Configuration();
                            config.Name = value.Name;
                            config.Value = value.PropertyValue.ToString();
                            config.Type = value.PropertyValue.GetType().AssemblyQualifiedName;
                            settings.Configuration.InsertOnSubmit(config);
                        }

                    }
                    catch (Exception ex)
                    {
                        Trace.TraceWarning("Key not found. " + value.Name + "\n" + ex.ToString());
                    }
                }
                // All inserts and updates go to the database in one SubmitChanges call. An error
                // here is not caught by the per-setting handler.
                settings.SubmitChanges();
            }

        }
        protected override void InitSettingsProvider()
        {
            // This runs from the base constructor, before any context is examined, while
            // ConnectionString is still null, so the default is always set first.
            // defaultConnectionString is already assigned because field initializers run before
            // the base constructor.
            if (string.IsNullOrEmpty(this.ConnectionString))
            {
                this.ConnectionString = this.defaultConnectionString;
            }

            base.InitSettingsProvider();
        }

        public override string Name
        {
            get
            {
                return "ConnectionStringDataContextSettingsProvider";
            }
        }
    }
}

/// <summary>
/// No table name is given, so the table takes the class name, Configuration.
/// </summary>
[global::System.Data.Linq.Mapping.TableAttribute()]
public class Configuration : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
{
	
	private int _ID;
	
	private string _Name;
	
	private string _Value;
	
	private string _Type;

	/// <summary>
	/// One shared instance is enough, since the changing event carries no property name.
	/// </summary>
	private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);
	
	public Configuration()
	{
	}
	
	/// <summary>
	/// The database generates this value, and AutoSync.OnInsert copies it back into ID after
	/// SubmitChanges.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", AutoSync=global::System.Data.Linq.Mapping.AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
	public int ID
	{
		get
		{
			return this._ID;
		}
		set
		{
			// Setters raise PropertyChanging before assigning so LINQ to SQL change tracking can
			// record the original value. Assigning an equal value raises nothing and leaves the
			// row unchanged.
			if ((this._ID != value))
			{
				this.SendPropertyChanging();
				this._ID = value;
				this.SendPropertyChanged("ID");
			}
		}
	}
	
	/// <summary>
	/// The Name, Value and Type columns each hold at most 255 characters.
	/// </summary>
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(255)")]
	public string Name
	{
		get
		{
			return this._Name;
		}
		set
		{
			if ((this._Name != value))
			{
				this.SendPropertyChanging();
				this._Name = value;
				this.SendPropertyChanged("Name");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", DbType="NVarChar(255)")]
	public string Value
	{
		get
		{
			return this._Value;
		}
		set
		{
			if ((this._Value != value))
			{
				this.SendPropertyChanging();
				this._Value = value;
				this.SendPropertyChanged("Value");
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="NVarChar(255)")]
	public string Type
	{
		get
		{
			return this._Type;
		}
		set
		{
			if ((this._Type != value))
			{
				this.SendPropertyChanging();
				this._Type = value;
				this.SendPropertyChanged("Type");
			}
		}
	}
	
	public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
	
	public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	
	protected virtual void SendPropertyChanging()
	{
		if ((this.PropertyChanging != null))
		{
			this.PropertyChanging(this, emptyChangingEventArgs);
		}
	}
	
	protected virtual void SendPropertyChanged(String propertyName)
	{
		if ((this.PropertyChanged != null))
		{
			this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
