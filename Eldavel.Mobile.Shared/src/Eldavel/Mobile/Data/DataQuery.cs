/*
 * Runs raw SQL against the local SQLite database: Query maps rows onto T, Scalar reads the first
 * column of the first row, and Execute runs a statement. Each call opens and disposes its own
 * connection, so calls share no state and need no set order, but two calls never share a
 * transaction. Arguments bind to the "?" placeholders in order.
 */
using System;
using System.Collections.Generic;
using Eldavel.Mobile.Shared;
using Eldavel.Mobile.Shared.Logging;

namespace Eldavel.Mobile.Data
{
    /// <summary>
    /// Statements with "?" parameters, each on its own connection to AppSettings.DbPath. As with
    /// DataService, a failure is logged and gives an empty list, default(T) or 0.
    /// </summary>
    internal static class DataQuery
    {
        /// <summary>
        /// T needs a parameterless constructor because each row is built as a new T with its
        /// columns set onto properties of the same name.
        /// </summary>
        public static List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            try
            {
                using (var db = new SQLiteConnection(AppSettings.DbPath))
                {
                    return db.Query<T>(sql, args);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(nameof(DataQuery), nameof(Query), ex.Message, ex, ex.StackTrace);
                return new List<T>();
            }
        }

        public static T Scalar<T>(string sql, params object[] args)
        {
            try
            {
                using (var db = new SQLiteConnection(AppSettings.DbPath))
                {
                    return db.ExecuteScalar<T>(sql, args);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(nameof(DataQuery), nameof(Scalar), ex.Message, ex, ex.StackTrace);
                // For Scalar<int> the default is 0, so a failed COUNT(*) reads the same as a count
                // of zero rows.
                return default(T);
            }
        }

        /// <summary>
        /// Returns the number of rows changed.
        /// </summary>
        public static int Execute(string sql, params object[] args)
        {
            try
            {
                using (var db = new SQLiteConnection(AppSettings.DbPath))
                {
                    return db.Execute(sql, args);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(nameof(DataQuery), nameof(Execute), ex.Message, ex, ex.StackTrace);
                return 0;
            }
        }
    }
}
