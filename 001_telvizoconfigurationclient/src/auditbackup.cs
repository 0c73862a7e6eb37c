using System;
using System.Security.Cryptography;
using ADODB;
using telvizo.codingstandard.client;
using telvizo_client_core;


namespace telvizo.configuration.client
{
	/// <summary>
	/// Represents information about auditing backup.
	/// </summary>
	public class auditbackup
	{
		/// <summary>
		/// Mode of operation for auditing backup.
		/// </summary>
		public enum backup_mode
		{
			/// <summary>
			/// File mode.
			/// </summary>
			file = 0,
			/// <summary>
			/// ODBC mode.
			/// </summary>
			odbc = 1,
			/// <summary>
			/// OLEDB mode.
			/// </summary>
			oledb = 2
		}
		/// <summary>
		/// File operation options.
		/// </summary>
		public enum file_operation_options
		{
			/// <summary>
			/// No deletition of backup files.
			/// </summary>
			none = 0,
			/// <summary>
			/// Archive the backup file.
			/// </summary>
			archive = 1,
			/// <summary>
			/// Delete the backup file.
			/// </summary>
			delete = 2
		}

		private backup_mode backupMode;
		private file_operation_options auditFileOptions;
		private string auditFilePath;
		private int auditFileMaxSize;
		private bool bDaily;
		private int iKeepArchived;
		private enumEncryptionType encryptionMode;
		private string sEncryptionPassPhrase;

		/// <summary>
		/// Mode of operation for auditing backup
		/// </summary>
		public backup_mode BackupMode
		{
			get { return backupMode; }
			set { backupMode = value; }
		}

		/// <summary>
		/// File operation options.
		/// </summary>
		public file_operation_options AuditFileOptions
		{
			get { return auditFileOptions; }
			set { auditFileOptions = value; }
		}

		/// <summary>
		/// File that represents our auditing backup file.
		/// </summary>
		public string AuditFilePath
		{
			get { return auditFilePath; }
			set { auditFilePath = value; }
		}

		/// <summary>
		/// Maximum size for auditing file backup.
		/// </summary>
		public int AuditFileMaxSize
		{
			get { return auditFileMaxSize; }
			set { auditFileMaxSize = value; }
		}

		/// <summary>
		/// Bool value indicating whether individual files are to be created daily.
		/// </summary>
		public bool Daily
		{
			get { return bDaily; }
			set { bDaily = value; }
		}

		/// <summary>
		/// Integer value indicating the maximum number of archived files
		/// that are to be kept. Default is 30.
		/// 0 means to keep all files.
		/// Option only used if 'auditFileOptions' is 'archive'
		/// </summary>
		public int KeepArchived
		{
			get { return iKeepArchived; }
			set { iKeepArchived = value; }
		}

		/// <summary>
		/// The encryption mode used to write audit log file.
		/// </summary>
		public enumEncryptionType EncryptionMode
		{
			get { return encryptionMode; }
			set { encryptionMode = value; }
		}

		/// <summary>
		/// The passphrase used to encrypt audit log file.
		/// </summary>
		public string EncryptionPassPhrase
		{
			get { return sEncryptionPassPhrase; }
			set { sEncryptionPassPhrase = value; }
		}
		
		/// <summary>
		/// Private constructor so nobody can just create the class.
		/// </summary>
		private auditbackup()
		{
			// A new instance starts in file mode; the loader overwrites this only when the stored
			// option is one of the known codes.
			backupMode = backup_mode.file;
		}

		/// <summary>
		/// GetBackupProperities
		/// 
		/// Loads auditing backup properties
		/// </summary>
		public static auditbackup GetBackupProperities()
		{
			auditbackup newAudit = new auditbackup();
			
            // Each registry read passes a default, so a missing value yields an empty path, daily
            // off, 30 archives kept and a maximum size of 512000.
            newAudit.AuditFilePath = CRegistry.GetApplicationInfo("AuditFilePath", "");
            newAudit.Daily = CRegistry.GetApplicationInfo("AuditFileCreationDaily", "0") == "1";
            // Convert.ToInt32 throws on a stored value that is not a number, so a bad registry
            // entry makes the whole load fail.
            newAudit.KeepArchived = Convert.ToInt32(CRegistry.GetApplicationInfo("AuditFileKeepOnlyArchFiles", "30"));
            newAudit.AuditFileMaxSize = Convert.ToInt32(CRegistry.GetApplicationInfo("AuditFileMaxSize", "512000"));
			
            // One stored code carries both the backup mode and the file option: 0, 1 and 2 are
            // file mode with none, delete or archive, 3 is ODBC and 4 is OLEDB.
            switch (CRegistry.GetApplicationInfo("AuditFileOption", "0"))
			{
					// Case file.
				case "0":
					// Codes 1 and 2 map to delete and archive, the reverse of the enum order, so
					// the code and the enum value differ for these two.
					newAudit.backupMode = backup_mode.file;
                    newAudit.AuditFileOptions = file_operation_options.none;
					break;
				case "1":
					newAudit.backupMode = backup_mode.file;
                    newAudit.AuditFileOptions = file_operation_options.delete;
                    break;
				case "2":
					newAudit.backupMode = backup_mode.file;
                    newAudit.AuditFileOptions = file_operation_options.archive;
                    break;

					// Case ODBC.
				case "3":
					newAudit.backupMode = backup_mode.odbc;
					break;

					// OLEDB
				case "4":
					newAudit.backupMode = backup_mode.oledb;
					break;
			}

			string sAuditFileFormat = CRegistry.GetApplicationInfo("AuditFileFormat", "0");
			// Only 0 and 1 are recognised; another value leaves EncryptionMode at the enum's
			// default value.
			switch (sAuditFileFormat)
			{
				case "0":// only legacy
					newAudit.EncryptionMode = enumEncryptionType.None;
					break;
				case "1":// at-rest
					newAudit.EncryptionMode = enumEncryptionType.RecordLevel;
					break;
			}

            // The passphrase is read and written as plain text under the same key.
            newAudit.EncryptionPassPhrase = CRegistry.GetApplicationInfo("AuditFileEncryptionPassPhrase", "");
			
			
			return newAudit;
		}

		/// <summary>
		/// SaveBackupProperties
		/// 
		/// Saves auditing backup parameters.
		/// </summary>
		public void SaveBackupProperties()
		{
            // Keys and codes here must match those read in GetBackupProperities, or a save
            // followed by a load will not give back the same settings.
            CRegistry.SetApplicationInfo("AuditFilePath", this.AuditFilePath);
            CRegistry.SetApplicationInfo("AuditFileCreationDaily", (this.Daily) ? "1" : "0");
            CRegistry.SetApplicationInfo("AuditFileKeepOnlyArchFiles", Convert.ToString(this.KeepArchived));
            // A null AuditFilePath or EncryptionPassPhrase is passed on unchanged to the registry
            // writer.
            CRegistry.SetApplicationInfo("AuditFileMaxSize", this.AuditFileMaxSize.ToString());
			
            switch (this.backupMode)
			{
				case auditbackup.backup_mode.file:
                    switch (this.AuditFileOptions)
					{
						case file_operation_options.archive:
                            // Archive is written as 2 and delete as 1, mirroring the load switch.
                            CRegistry.SetApplicationInfo("AuditFileOption", "2");
							break;
						case file_operation_options.delete:
                            CRegistry.SetApplicationInfo("AuditFileOption", "1");
							break;
						// Any file option that is not archive or delete is stored as 0, which
						// loads back as none.
						default:
                            CRegistry.SetApplicationInfo("AuditFileOption", "0");
							break;
					}
					break;
				// The file option is not written for database modes, so the last stored file
				// option is lost once ODBC or OLEDB is saved.
				case auditbackup.backup_mode.odbc:
                    CRegistry.SetApplicationInfo("AuditFileOption", "3");
					break;
				case auditbackup.backup_mode.oledb:
                    CRegistry.SetApplicationInfo("AuditFileOption", "4");
					break;
			}

			switch (this.EncryptionMode)
			{
				case enumEncryptionType.RecordLevel:
					CRegistry.SetApplicationInfo("AuditFileFormat", "1");
					break;

				// Every encryption mode other than RecordLevel is stored as 0 and loads back as
				// None.
				default:
					CRegistry.SetApplicationInfo("AuditFileFormat", "0");
					break;
			}

            CRegistry.SetApplicationInfo("AuditFileEncryptionPassPhrase", this.EncryptionPassPhrase);
		}

	}
}
