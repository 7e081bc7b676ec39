/*
 * Stand-in for the SQL Server stored procedure createProject, which SQLite does not have.
 * Registered only with the SQLite provider: it turns the command
 * "exec createProject @Column = @p0, @Other_Column = @p1, ..." into
 * INSERT INTO "Project" ("Column", "Other_Column", ...) VALUES (@p0, @p1, ...) RETURNING *,
 * so the new project comes back with all its columns. The values stay parameters.
 */
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace SqlServerStandIn
{
    public class CreateProjectInterceptor : DbCommandInterceptor
    {
        public override InterceptionResult<DbDataReader> ReaderExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result)
        {
            Rewrite(command);
            return result;
        }

        public override ValueTask<InterceptionResult<DbDataReader>> ReaderExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result, CancellationToken cancellationToken = default)
        {
            Rewrite(command);
            return new ValueTask<InterceptionResult<DbDataReader>>(result);
        }

        private static void Rewrite(DbCommand command)
        {
            var match = Regex.Match(command.CommandText, @"^\s*exec\s+createProject\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!match.Success)
            {
                return;
            }
            var pairs = Regex.Matches(match.Groups[1].Value, @"@(\w+)\s*=\s*(@\w+)").Cast<Match>().ToList();
            var columns = string.Join(", ", pairs.Select(p => "\"" + p.Groups[1].Value + "\""));
            var values = string.Join(", ", pairs.Select(p => p.Groups[2].Value));
            command.CommandText = "INSERT INTO \"Project\" (" + columns + ") VALUES (" + values + ") RETURNING *";
        }
    }
}
