/*
 * Holds the settings store: a DataSet of ten tables, one per section, whose cells are all strings.
 * Each table is a generic SettingsTable given its name, its column names and a lambda that builds
 * its row class, and the constructor adds the ten tables to the set. A table builds its rows
 * through that lambda, so the rows it makes are of its row class and its indexer can cast them.
 * Row classes expose each column as a string property plus an IsXNull check, which callers consult
 * before reading a cell that may hold DBNull.
 */
using System;
using System.Data;

namespace DssExtractor
{
    /// <summary>
    /// The typed DataSet of Config.xml: one table a section, each column a string setting. Written
    /// by hand; ReadConfiguration reads the first row of each table.
    /// </summary>
    public class ConfigData : DataSet
    {
        /// <summary>
        /// Auto-property initializers run before the constructor body, so each table already exists
        /// when the constructor adds it. The column strings are also the keys the row properties
        /// look up, so a name here and in the matching row class must be spelled the same, or the
        /// property throws ArgumentException when read.
        /// </summary>
        public SettingsTable<CommonSettingsRow> CommonSettings { get; } = new SettingsTable<CommonSettingsRow>("CommonSettings", b => new CommonSettingsRow(b),
            "FileLife", "NoSafeRemoval", "ConfirmTransport", "DriveWaitDelay", "PlayPrompts", "Query", "BackupFld", "PromptForSubject", "SubjectFieldName", "FileNamePrefix", "RetryInterval", "HttpUploadRetryCount", "AllowMultipleInstances", "HttpUploadsAreIndependent");
        /// <summary>
        /// One-column section, read through GrundigSettingsRow.GrundigDestFld.
        /// </summary>
        public SettingsTable<GrundigSettingsRow> GrundigSettings { get; } = new SettingsTable<GrundigSettingsRow>("GrundigSettings", b => new GrundigSettingsRow(b),
            "GrundigDestFld");
        /// <summary>
        /// Seven columns lettered A to G, each read by the OlympusDestFld property with the same
        /// letter.
        /// </summary>
        public SettingsTable<OlympusSettingsRow> OlympusSettings { get; } = new SettingsTable<OlympusSettingsRow>("OlympusSettings", b => new OlympusSettingsRow(b),
            "OlympusDestFldA", "OlympusDestFldB", "OlympusDestFldC", "OlympusDestFldD", "OlympusDestFldE", "OlympusDestFldF", "OlympusDestFldG");
        public SettingsTable<PhilipsSettingsRow> PhilipsSettings { get; } = new SettingsTable<PhilipsSettingsRow>("PhilipsSettings", b => new PhilipsSettingsRow(b),
            "PhilipsDestFld", "RequireEOL", "PhilipsSyncDateTime", "PhilipsEncryptionPassword");
        public SettingsTable<UserSelectSettingsRow> UserSelectSettings { get; } = new SettingsTable<UserSelectSettingsRow>("UserSelectSettings", b => new UserSelectSettingsRow(b),
            "UserSelectDestFld");
        /// <summary>
        /// Sixteen columns in eight name/path pairs; only the digit ties QueryNameN to QueryPathN,
        /// and the table does not check that both halves of a pair are filled.
        /// </summary>
        public SettingsTable<QuerySettingsRow> QuerySettings { get; } = new SettingsTable<QuerySettingsRow>("QuerySettings", b => new QuerySettingsRow(b),
            "QueryName1", "QueryPath1", "QueryName2", "QueryPath2", "QueryName3", "QueryPath3", "QueryName4", "QueryPath4", "QueryName5", "QueryPath5", "QueryName6", "QueryPath6", "QueryName7", "QueryPath7", "QueryName8", "QueryPath8");
        /// <summary>
        /// Shares its first seven column names with AltHttpUpload; column names are scoped to their
        /// own table, so the repeat is allowed, and this table adds the four Proxy columns the
        /// other one lacks.
        /// </summary>
        public SettingsTable<HttpUploadRow> HttpUpload { get; } = new SettingsTable<HttpUploadRow>("HttpUpload", b => new HttpUploadRow(b),
            "UseHttps", "HostName", "UploadPath", "FieldName", "Port", "LoginName", "LoginPW", "ProxyHost", "ProxyPort", "ProxyLogin", "ProxyPW");
        /// <summary>
        /// Same seven columns as HttpUpload without the proxy ones, but with its own row class, so
        /// an HttpUploadRow can't be cast to AltHttpUploadRow even though the column names match.
        /// </summary>
        public SettingsTable<AltHttpUploadRow> AltHttpUpload { get; } = new SettingsTable<AltHttpUploadRow>("AltHttpUpload", b => new AltHttpUploadRow(b),
            "UseHttps", "HostName", "UploadPath", "FieldName", "Port", "LoginName", "LoginPW");
        public SettingsTable<EmailSettingsRow> EmailSettings { get; } = new SettingsTable<EmailSettingsRow>("EmailSettings", b => new EmailSettingsRow(b),
            "EmailFrom", "EmailTo", "SmtpAddress", "SmtpPort", "SmtpRequireSsl", "SmtpUserName", "SmtpPassword");
        public SettingsTable<FtpSettingsRow> FtpSettings { get; } = new SettingsTable<FtpSettingsRow>("FtpSettings", b => new FtpSettingsRow(b),
            "FtpServerAddress", "FtpServerPort", "FtpUserID", "FtpUserPW", "FtpUseSsl");

        /// <summary>
        /// Adds the tables in a fixed order, which sets their positions in Tables; code that finds
        /// a table by index rather than through these properties depends on this order.
        /// </summary>
        public ConfigData()
        {
            // DataSetName is also the root element name when the set is written as XML.
            DataSetName = "ConfigData";
            Tables.Add(CommonSettings);
            Tables.Add(GrundigSettings);
            Tables.Add(OlympusSettings);
            Tables.Add(PhilipsSettings);
            Tables.Add(UserSelectSettings);
            Tables.Add(QuerySettings);
            Tables.Add(HttpUpload);
            Tables.Add(AltHttpUpload);
            Tables.Add(EmailSettings);
            Tables.Add(FtpSettings);
        }

        /// <summary>
        /// A section's table: string columns, rows of the section's row class.
        /// </summary>
        public class SettingsTable<TRow> : DataTable where TRow : DataRow
        {
            /// <summary>
            /// Turns the builder DataTable supplies into a row of this table's row class; set once
            /// in the constructor and called only from NewRowFromBuilder.
            /// </summary>
            private readonly Func<DataRowBuilder, TRow> newRow;

            /// <summary>
            /// Internal, so only code in this assembly makes these tables. Each name in columns
            /// becomes a string column in the given order; a repeated name makes Columns.Add throw
            /// DuplicateNameException.
            /// </summary>
            internal SettingsTable(string name, Func<DataRowBuilder, TRow> newRow, params string[] columns) : base(name)
            {
                this.newRow = newRow;
                foreach (string column in columns)
                    Columns.Add(column, typeof(string));
            }

            /// <summary>
            /// Casts the row at index to TRow, which holds because the table builds its rows
            /// through the factory. An index at or past Rows.Count throws IndexOutOfRangeException,
            /// so this[0] on a table with no rows fails.
            /// </summary>
            public TRow this[int index] => (TRow)Rows[index];

            /// <summary>
            /// Reports TRow as the row type, matching what the factory builds, so arrays of rows
            /// the table allocates are typed TRow.
            /// </summary>
            protected override Type GetRowType() => typeof(TRow);

            /// <summary>
            /// DataTable builds its rows through this method, so each new row comes from the
            /// factory; without the override the table would make plain DataRow objects and the
            /// indexer's cast would fail.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => newRow(builder);
        }

        /// <summary>
        /// Fourteen string settings, one property per CommonSettings column. Each getter casts the
        /// cell to string, so a cell holding DBNull throws InvalidCastException: reading FileLife
        /// on a new row whose FileLife was never assigned fails, while IsFileLifeNull returns true
        /// and can guard the read.
        /// </summary>
        public class CommonSettingsRow : DataRow
        {
            /// <summary>
            /// Internal, so these rows are built only by code in this assembly, in practice the
            /// table's factory reached through NewRowFromBuilder.
            /// </summary>
            internal CommonSettingsRow(DataRowBuilder builder) : base(builder) { }
            public string FileLife => (string)this["FileLife"];
            public bool IsFileLifeNull() => IsNull("FileLife");
            public string NoSafeRemoval => (string)this["NoSafeRemoval"];
            public bool IsNoSafeRemovalNull() => IsNull("NoSafeRemoval");
            public string ConfirmTransport => (string)this["ConfirmTransport"];
            public bool IsConfirmTransportNull() => IsNull("ConfirmTransport");
            /// <summary>
            /// DriveWaitDelay, RetryInterval and HttpUploadRetryCount are text like every other
            /// column; turning them into numbers is left to the caller.
            /// </summary>
            public string DriveWaitDelay => (string)this["DriveWaitDelay"];
            public bool IsDriveWaitDelayNull() => IsNull("DriveWaitDelay");
            public string PlayPrompts => (string)this["PlayPrompts"];
            public bool IsPlayPromptsNull() => IsNull("PlayPrompts");
            public string Query => (string)this["Query"];
            public bool IsQueryNull() => IsNull("Query");
            public string BackupFld => (string)this["BackupFld"];
            public bool IsBackupFldNull() => IsNull("BackupFld");
            public string PromptForSubject => (string)this["PromptForSubject"];
            public bool IsPromptForSubjectNull() => IsNull("PromptForSubject");
            public string SubjectFieldName => (string)this["SubjectFieldName"];
            public bool IsSubjectFieldNameNull() => IsNull("SubjectFieldName");
            public string FileNamePrefix => (string)this["FileNamePrefix"];
            public bool IsFileNamePrefixNull() => IsNull("FileNamePrefix");
            public string RetryInterval => (string)this["RetryInterval"];
            public bool IsRetryIntervalNull() => IsNull("RetryInterval");
            public string HttpUploadRetryCount => (string)this["HttpUploadRetryCount"];
            public bool IsHttpUploadRetryCountNull() => IsNull("HttpUploadRetryCount");
            public string AllowMultipleInstances => (string)this["AllowMultipleInstances"];
            public bool IsAllowMultipleInstancesNull() => IsNull("AllowMultipleInstances");
            public string HttpUploadsAreIndependent => (string)this["HttpUploadsAreIndependent"];
            public bool IsHttpUploadsAreIndependentNull() => IsNull("HttpUploadsAreIndependent");
        }

        /// <summary>
        /// One getter; the DBNull rule of the other row classes applies to GrundigDestFld too.
        /// </summary>
        public class GrundigSettingsRow : DataRow
        {
            internal GrundigSettingsRow(DataRowBuilder builder) : base(builder) { }
            public string GrundigDestFld => (string)this["GrundigDestFld"];
            public bool IsGrundigDestFldNull() => IsNull("GrundigDestFld");
        }

        /// <summary>
        /// Seven getters, one per lettered column, each with its own null check.
        /// </summary>
        public class OlympusSettingsRow : DataRow
        {
            internal OlympusSettingsRow(DataRowBuilder builder) : base(builder) { }
            public string OlympusDestFldA => (string)this["OlympusDestFldA"];
            public bool IsOlympusDestFldANull() => IsNull("OlympusDestFldA");
            public string OlympusDestFldB => (string)this["OlympusDestFldB"];
            public bool IsOlympusDestFldBNull() => IsNull("OlympusDestFldB");
            public string OlympusDestFldC => (string)this["OlympusDestFldC"];
            public bool IsOlympusDestFldCNull() => IsNull("OlympusDestFldC");
            public string OlympusDestFldD => (string)this["OlympusDestFldD"];
            public bool IsOlympusDestFldDNull() => IsNull("OlympusDestFldD");
            public string OlympusDestFldE => (string)this["OlympusDestFldE"];
            public bool IsOlympusDestFldENull() => IsNull("OlympusDestFldE");
            public string OlympusDestFldF => (string)this["OlympusDestFldF"];
            public bool IsOlympusDestFldFNull() => IsNull("OlympusDestFldF");
            public string OlympusDestFldG => (string)this["OlympusDestFldG"];
            public bool IsOlympusDestFldGNull() => IsNull("OlympusDestFldG");
        }

        /// <summary>
        /// Four Philips settings; RequireEOL and PhilipsSyncDateTime are text cells too, so the row
        /// returns whatever string was stored without checking it.
        /// </summary>
        public class PhilipsSettingsRow : DataRow
        {
            internal PhilipsSettingsRow(DataRowBuilder builder) : base(builder) { }
            public string PhilipsDestFld => (string)this["PhilipsDestFld"];
            public bool IsPhilipsDestFldNull() => IsNull("PhilipsDestFld");
            public string RequireEOL => (string)this["RequireEOL"];
            public bool IsRequireEOLNull() => IsNull("RequireEOL");
            public string PhilipsSyncDateTime => (string)this["PhilipsSyncDateTime"];
            public bool IsPhilipsSyncDateTimeNull() => IsNull("PhilipsSyncDateTime");
            public string PhilipsEncryptionPassword => (string)this["PhilipsEncryptionPassword"];
            public bool IsPhilipsEncryptionPasswordNull() => IsNull("PhilipsEncryptionPassword");
        }

        /// <summary>
        /// One getter, for UserSelectDestFld.
        /// </summary>
        public class UserSelectSettingsRow : DataRow
        {
            internal UserSelectSettingsRow(DataRowBuilder builder) : base(builder) { }
            public string UserSelectDestFld => (string)this["UserSelectDestFld"];
            public bool IsUserSelectDestFldNull() => IsNull("UserSelectDestFld");
        }

        /// <summary>
        /// Sixteen getters in name/path pairs, so QueryName3 and QueryPath3 read the two cells of
        /// the third pair; each half has its own null check, so one can hold a value while the
        /// other is DBNull.
        /// </summary>
        public class QuerySettingsRow : DataRow
        {
            internal QuerySettingsRow(DataRowBuilder builder) : base(builder) { }
            public string QueryName1 => (string)this["QueryName1"];
            public bool IsQueryName1Null() => IsNull("QueryName1");
            public string QueryPath1 => (string)this["QueryPath1"];
            public bool IsQueryPath1Null() => IsNull("QueryPath1");
            public string QueryName2 => (string)this["QueryName2"];
            public bool IsQueryName2Null() => IsNull("QueryName2");
            public string QueryPath2 => (string)this["QueryPath2"];
            public bool IsQueryPath2Null() => IsNull("QueryPath2");
            public string QueryName3 => (string)this["QueryName3"];
            public bool IsQueryName3Null() => IsNull("QueryName3");
            public string QueryPath3 => (string)this["QueryPath3"];
            public bool IsQueryPath3Null() => IsNull("QueryPath3");
            public string QueryName4 => (string)this["QueryName4"];
            public bool IsQueryName4Null() => IsNull("QueryName4");
            public string QueryPath4 => (string)this["QueryPath4"];
            public bool IsQueryPath4Null() => IsNull("QueryPath4");
            public string QueryName5 => (string)this["QueryName5"];
            public bool IsQueryName5Null() => IsNull("QueryName5");
            public string QueryPath5 => (string)this["QueryPath5"];
            public bool IsQueryPath5Null() => IsNull("QueryPath5");
            public string QueryName6 => (string)this["QueryName6"];
            public bool IsQueryName6Null() => IsNull("QueryName6");
            public string QueryPath6 => (string)this["QueryPath6"];
            public bool IsQueryPath6Null() => IsNull("QueryPath6");
            public string QueryName7 => (string)this["QueryName7"];
            public bool IsQueryName7Null() => IsNull("QueryName7");
            public string QueryPath7 => (string)this["QueryPath7"];
            public bool IsQueryPath7Null() => IsNull("QueryPath7");
            public string QueryName8 => (string)this["QueryName8"];
            public bool IsQueryName8Null() => IsNull("QueryName8");
            public string QueryPath8 => (string)this["QueryPath8"];
            public bool IsQueryPath8Null() => IsNull("QueryPath8");
        }

        /// <summary>
        /// Eleven getters: the first seven have the same names as those of AltHttpUploadRow and the
        /// last four read the proxy columns. Port and ProxyPort come back as strings, not numbers.
        /// </summary>
        public class HttpUploadRow : DataRow
        {
            internal HttpUploadRow(DataRowBuilder builder) : base(builder) { }
            public string UseHttps => (string)this["UseHttps"];
            public bool IsUseHttpsNull() => IsNull("UseHttps");
            public string HostName => (string)this["HostName"];
            public bool IsHostNameNull() => IsNull("HostName");
            public string UploadPath => (string)this["UploadPath"];
            public bool IsUploadPathNull() => IsNull("UploadPath");
            public string FieldName => (string)this["FieldName"];
            public bool IsFieldNameNull() => IsNull("FieldName");
            public string Port => (string)this["Port"];
            public bool IsPortNull() => IsNull("Port");
            public string LoginName => (string)this["LoginName"];
            public bool IsLoginNameNull() => IsNull("LoginName");
            public string LoginPW => (string)this["LoginPW"];
            public bool IsLoginPWNull() => IsNull("LoginPW");
            public string ProxyHost => (string)this["ProxyHost"];
            public bool IsProxyHostNull() => IsNull("ProxyHost");
            public string ProxyPort => (string)this["ProxyPort"];
            public bool IsProxyPortNull() => IsNull("ProxyPort");
            public string ProxyLogin => (string)this["ProxyLogin"];
            public bool IsProxyLoginNull() => IsNull("ProxyLogin");
            public string ProxyPW => (string)this["ProxyPW"];
            public bool IsProxyPWNull() => IsNull("ProxyPW");
        }

        /// <summary>
        /// Its getters share names with the first seven of HttpUploadRow, but the two classes have
        /// no common base beyond DataRow, so code written against one can't take the other.
        /// </summary>
        public class AltHttpUploadRow : DataRow
        {
            internal AltHttpUploadRow(DataRowBuilder builder) : base(builder) { }
            public string UseHttps => (string)this["UseHttps"];
            public bool IsUseHttpsNull() => IsNull("UseHttps");
            public string HostName => (string)this["HostName"];
            public bool IsHostNameNull() => IsNull("HostName");
            public string UploadPath => (string)this["UploadPath"];
            public bool IsUploadPathNull() => IsNull("UploadPath");
            public string FieldName => (string)this["FieldName"];
            public bool IsFieldNameNull() => IsNull("FieldName");
            public string Port => (string)this["Port"];
            public bool IsPortNull() => IsNull("Port");
            public string LoginName => (string)this["LoginName"];
            public bool IsLoginNameNull() => IsNull("LoginName");
            public string LoginPW => (string)this["LoginPW"];
            public bool IsLoginPWNull() => IsNull("LoginPW");
        }

        /// <summary>
        /// Seven email and SMTP settings; SmtpPort and SmtpRequireSsl are strings like the rest.
        /// </summary>
        public class EmailSettingsRow : DataRow
        {
            internal EmailSettingsRow(DataRowBuilder builder) : base(builder) { }
            public string EmailFrom => (string)this["EmailFrom"];
            public bool IsEmailFromNull() => IsNull("EmailFrom");
            public string EmailTo => (string)this["EmailTo"];
            public bool IsEmailToNull() => IsNull("EmailTo");
            public string SmtpAddress => (string)this["SmtpAddress"];
            public bool IsSmtpAddressNull() => IsNull("SmtpAddress");
            public string SmtpPort => (string)this["SmtpPort"];
            public bool IsSmtpPortNull() => IsNull("SmtpPort");
            public string SmtpRequireSsl => (string)this["SmtpRequireSsl"];
            public bool IsSmtpRequireSslNull() => IsNull("SmtpRequireSsl");
            public string SmtpUserName => (string)this["SmtpUserName"];
            public bool IsSmtpUserNameNull() => IsNull("SmtpUserName");
            public string SmtpPassword => (string)this["SmtpPassword"];
            public bool IsSmtpPasswordNull() => IsNull("SmtpPassword");
        }

        /// <summary>
        /// Five FTP settings ending with FtpUseSsl; as in every row class here, a cell that may be
        /// unset is read only after its IsXNull check returns false.
        /// </summary>
        public class FtpSettingsRow : DataRow
        {
            internal FtpSettingsRow(DataRowBuilder builder) : base(builder) { }
            public string FtpServerAddress => (string)this["FtpServerAddress"];
            public bool IsFtpServerAddressNull() => IsNull("FtpServerAddress");
            public string FtpServerPort => (string)this["FtpServerPort"];
            public bool IsFtpServerPortNull() => IsNull("FtpServerPort");
            public string FtpUserID => (string)this["FtpUserID"];
            public bool IsFtpUserIDNull() => IsNull("FtpUserID");
            public string FtpUserPW => (string)this["FtpUserPW"];
            public bool IsFtpUserPWNull() => IsNull("FtpUserPW");
            public string FtpUseSsl => (string)this["FtpUseSsl"];
            public bool IsFtpUseSslNull() => IsNull("FtpUseSsl");
        }
    }
}
