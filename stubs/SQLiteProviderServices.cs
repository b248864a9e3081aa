// Stand-in for an Entity Framework 6 provider for SQLite. No served EF6 provider loads on both
// Arm and x86 here (System.Data.SQLite.EF6 needs a native interop built for linux-x64 only), so
// this class lets EF6's own SQL Server provider write each command and rewrites its text for
// SQLite, run through System.Data.SQLite 2.0.4.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.SqlServer;
using System.Data.SQLite;
using System.Text;
using System.Text.RegularExpressions;

namespace Stubs
{
    public class SQLiteProviderServices : DbProviderServices
    {
        public static readonly SQLiteProviderServices Instance = new SQLiteProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            // This stub returns a fixed token without reading the connection. EF6's
            // SqlProviderServices instead derives the token from the connected server's version.
            return "2008";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return SqlProviderServices.Instance.GetProviderManifest(manifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            DbCommand sql = SqlProviderServices.Instance.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
            SQLiteCommand command = new SQLiteCommand(Rewrite(sql.CommandText));
            foreach (DbParameter p in sql.Parameters)
            {
                // System.Data.SQLite writes DateTime2 values in a format it can't read back.
                SQLiteParameter sp = new SQLiteParameter(p.ParameterName, p.DbType == DbType.DateTime2 ? DbType.DateTime : p.DbType);
                sp.Direction = p.Direction;
                sp.IsNullable = p.IsNullable;
                sp.Value = p.Value;
                command.Parameters.Add(sp);
            }
            return CreateCommandDefinition(command);
        }

        public static string Rewrite(string text)
        {
            text = text.Replace("[dbo].", "").Replace("@@ROWCOUNT", "changes()").Replace("scope_identity()", "last_insert_rowid()");
            text = Regex.Replace(text, @"^(INSERT|DELETE) \[", m => m.Groups[1].Value + (m.Groups[1].Value == "INSERT" ? " INTO [" : " FROM ["), RegexOptions.Multiline);
            text = Regex.Replace(text, @"\)\s*\r?\nSELECT ", ");\nSELECT ");
            text = Regex.Replace(text, @"(^|[^\w])N'", "$1'");
            return LimitTop(text);
        }

        static string LimitTop(string text)
        {
            Match m = Regex.Match(text, @"SELECT TOP \((\d+|@\w+)\) ");
            while (m.Success)
            {
                int depth = 0, end = m.Index + m.Length;
                while (end < text.Length && !(text[end] == ')' && depth == 0))
                {
                    depth += text[end] == '(' ? 1 : text[end] == ')' ? -1 : 0;
                    end++;
                }
                StringBuilder sb = new StringBuilder(text);
                sb.Insert(end, " LIMIT " + m.Groups[1].Value + " ");
                sb.Remove(m.Index, m.Length).Insert(m.Index, "SELECT ");
                text = sb.ToString();
                m = Regex.Match(text, @"SELECT TOP \((\d+|@\w+)\) ");
            }
            return text;
        }
    }
}
