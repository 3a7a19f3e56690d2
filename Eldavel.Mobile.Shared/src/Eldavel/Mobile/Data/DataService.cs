using System;
using System.Collections.Generic;
using System.Linq;
using Eldavel.Mobile.Shared;
using Eldavel.Mobile.Shared.Data.Base;
using Eldavel.Mobile.Shared.Logging;
using Eldavel.Mobile.Models;

namespace Eldavel.Mobile.Data
{
    /// <summary>
    /// Each method opens its own connection to AppSettings.DbPath and disposes it when done. No
    /// connection is shared between calls.
    /// </summary>
    public static class DataService
    {

        /// <summary>
        /// Executes the insert.
        /// </summary>
        /// <returns>The insert.</returns>
        /// <param name="insertObj">Insert object.</param>
        /// <exception cref="ArgumentException">Insert object parameter must be set</exception>
        public static int ExecuteInsert<T>(T insertObj)
        {
            try
            {
                // Insert's row count is returned on success and 0 on any failure. The -1 start
                // value is always overwritten when Insert returns.
                var result = -1;

                if (insertObj == null)
                {
                    // This is thrown inside the try, so a null argument ends in the catch and
                    // returns 0 instead of reaching the caller.
                    throw new ArgumentException("Insert object parameter must be set");
                }
                using (var db = new SQLiteConnection(AppSettings.DbPath))
                {
                    result = db.Insert(insertObj);
                    db.Commit();
                }
                return result;
            }
            catch (Exception ex)
            {
                // HandleException repairs known schema gaps, then the insert runs again and its
                // outcome is returned.
                if (HandleException(ex))
                    return ExecuteInsert<T>(insertObj);

                return 0;
            }
        }

        /// <summary>
        /// Executes the insert or replace.
        /// </summary>
        /// <returns>The insert or replace.</returns>
        /// <param name="insertObj">Insert object.</param>
        /// <exception cref="ArgumentException">Insert object parameter must be set</exception>
        public static int ExecuteInsertOrReplace<T>(T insertObj)
        {
            // There is no catch here, so errors reach the caller and no schema repair is tried.
            var result = -1;

            if (insertObj == null)
            {
                throw new ArgumentException("Insert object parameter must be set");
            }
            using (var db = new SQLiteConnection(AppSettings.DbPath))
            {
                result = db.InsertOrReplace(insertObj);
                db.Commit();
            }
            return result;
        }

        /// <summary>
        /// Executes the update.
        /// </summary>
        /// <param name="updateObj">Update object.</param>
        /// <exception cref="ArgumentException">Update object parameter must be set</exception>
        public static void ExecuteUpdate<T>(T updateObj)
        {
            try
            {
                if (updateObj == null)
                {
                    // Thrown inside the try; no repair matches it, so the catch below passes it on to
                    // the caller.
                    throw new ArgumentException("Update object parameter must be set");
                }
                using (var db = new SQLiteConnection(AppSettings.DbPath))
                {
                    db.Update(updateObj);
                    db.Commit();
                }
            }
            catch (Exception ex)
            {
                if (HandleException(ex))
                    ExecuteUpdate<T>(updateObj);
                else
                    throw;
            }
        }

        /// <summary>
        /// Executes the delete.
        /// </summary>
        /// <param name="deleteObj">Delete object.</param>
        /// <exception cref="ArgumentException">Delete object parameter must be set</exception>
        public static void ExecuteDelete<T>(T deleteObj)
        {
            try
            {
                if (deleteObj == null)
                {
                    throw new ArgumentException("Delete object parameter must be set");
                }
                using (var db = new SQLiteConnection(AppSettings.DbPath))
                {
                    db.Delete(deleteObj);
                    db.Commit();
                }
            }
            catch (Exception ex)
            {
                if (HandleException(ex))
                    ExecuteDelete<T>(deleteObj);
                else
                    throw;
            }
        }

        /// <summary>
        /// Executes the delete.
        /// </summary>
        /// <param name="primaryKey">Primary key of the row to delete.</param>
        /// <exception cref="ArgumentException">Delete object parameter must be set</exception>
        public static void ExecuteDelete<T>(int primaryKey)
        {
            // Zero passes this check; only negative values throw. Nothing here is caught.
            if (primaryKey < 0)
            {
                throw new ArgumentException("Delete object parameter must be set");
            }
            using (var db = new SQLiteConnection(AppSettings.DbPath))
            {
                db.Delete<T>(primaryKey);
                db.Commit();
            }
        }

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <returns>The query.</returns>
        /// <param name="query">Query.</param>
        /// <exception cref="ArgumentException">Query parameter must be set</exception>
        public static List<T> ExecuteQuery<T>(string query)
        {
            // The check runs before the try, so an empty query throws to the caller.
            if (string.IsNullOrEmpty(query))
            {
                throw new ArgumentException("Query parameter must be set");
            }
            try
            {
                using (var db = new SQLiteConnection(AppSettings.DbPath))
                {
                    var sqlCommand = new SQLiteCommand(db) { CommandText = query };
                    var result = sqlCommand.ExecuteQuery<T>();
                    // An empty result becomes null. Every caller must check for null rather than
                    // for an empty list.
                    if (result == null || !result.Any())
                    {
                        return null;
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    if (HandleException(ex))
                        return ExecuteQuery<T>(query);
                }
                catch (Exception e) { return null; }
                return null;
            }
        }

        /// <summary>
        /// Executes the scalar.
        /// </summary>
        /// <returns>The scalar.</returns>
        /// <param name="query">Query.</param>
        /// <exception cref="ArgumentException">Query parameter must be set</exception>
        public static T ExecuteScalar<T>(string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                throw new ArgumentException("Query parameter must be set");
            }
            try
            {
                using (var db = new SQLiteConnection(AppSettings.DbPath))
                {
                    var sqlCommand = new SQLiteCommand(db) { CommandText = query };
                    var result = sqlCommand.ExecuteScalar<T>();
                    // No row or a null value gives default(T): 0 for int, null for string.
                    if (result == null)
                    {
                        return default(T);
                    }
                    else
                    {
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    if (HandleException(ex))
                        return ExecuteScalar<T>(query);
                }
                catch (Exception e) { return default(T); }
                return default(T);
            }
        }

        /// <summary>
        /// Executes the non query.
        /// </summary>
        /// <param name="query">Query.</param>
        /// <exception cref="ArgumentException">Query parameter must be set</exception>
        public static void ExecuteNonQuery(string query)
        {
            try
            {
                if (string.IsNullOrEmpty(query))
                {
                    throw new ArgumentException("Query parameter must be set");
                }
                using (var db = new SQLiteConnection(AppSettings.DbPath))
                {
                    var sqlCommand = new SQLiteCommand(db) { CommandText = query };
                    sqlCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // A known schema gap is repaired and the statement runs again; any other error
                // reaches the caller.
                if (HandleException(ex))
                    ExecuteNonQuery(query);
                else
                    throw;
            }
        }

        /// <summary>
        /// Reads the by primary identifier.
        /// </summary>
        /// <returns>The by primary identifier.</returns>
        /// <param name="ID">Id.</param>
        public static T ReadByPrimaryId<T>(int ID) where T : new()
        {
            // No catch: a missing key or a read failure propagates to the caller.
            using (var db = new SQLiteConnection(AppSettings.DbPath))
            {
                return db.Get<T>(ID);
            }
        }

        /// <summary>
        /// Matches SQLite error messages exactly and adds the missing table or column. Returning
        /// true tells the caller to run its statement again; false (no match, or the repair failed)
        /// tells it not to. A change to the message text stops the match.
        /// </summary>
        static bool HandleException(Exception ex)
        {
            try
            {
                //handle hotfix for Map_Task_Photo missing table
                if (ex.Message.Equals("no such table: Map_Task_Photo"))
                {
                    try
                    {
                        // A failed repair returns false, so the caller does not run its statement
                        // again.
                        DataService.ExecuteNonQuery("CREATE TABLE Map_Task_Photo (TaskPhotoId INTEGER PRIMARY KEY UNIQUE,PhotoId INTEGER, TaskId INTEGER, EntityId INTEGER);");
                    }
                    catch { return false; }
                    return true;
                }

                //handle hotfix for Map_Task_Note missing table
                if (ex.Message.Equals("no such table: Map_Task_Note"))
                {
                    try
                    {
                        DataService.ExecuteNonQuery("CREATE TABLE Map_Task_Note (TaskNoteId INTEGER PRIMARY KEY UNIQUE, NoteId INTEGER, TaskId INTEGER, EntityId INTEGER);");
                    }
                    catch { return false; }
                    return true;
                }

                //handle hotfix for missing IsAssetExist in Asset table
                if (ex.Message.Equals("table Asset has no column named IsAssetExist") || ex.Message.Equals("no such column: IsAssetExist"))
                {
                    try
                    {
                        // SQLite only allows adding a NOT NULL column with a non-null default.
                        // Existing rows get 0.
                        DataService.ExecuteNonQuery("ALTER TABLE Asset ADD IsAssetExist BIT NOT NULL DEFAULT (0)");
                    }
                    catch { return false; }
                    return true;
                }

                //handle hotfix for missing IsAssetComplete in Asset table
                if (ex.Message.Equals("table Asset has no column named IsAssetComplete") || ex.Message.Equals("no such column: IsAssetComplete"))
                {
                    try
                    {
                        DataService.ExecuteNonQuery("ALTER TABLE Asset ADD IsAssetComplete BIT NOT NULL DEFAULT (0)");
                    }
                    catch { return false; }
                    return true;
                }


                // Unrecognised errors return false without logging.
                return false;
            }
            catch (Exception ex2)
            {
                // Only errors raised while matching or repairing are logged here.
                Logger.LogException("", "", ex2.Message, ex2, ex2.StackTrace);
                return false;
            }
        }
    }
}
