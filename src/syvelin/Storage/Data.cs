/*
 * Wraps three SQLite stores behind static methods: Eden reads entries from a project file's
 * eve_project table at a given path, Setting keeps saved server logins with their display
 * resources, resolve data and per-server MD5 values, and LocalUI keeps one UI record per user.
 * Setting and LocalUI each hold their own database path in a static field, which has to be
 * assigned through pathDb and followed by Create before other calls can find their tables. Every
 * method opens a fresh connection, runs its statements and closes it. On any exception a method
 * writes it to the console and returns its default: an empty string, null or a list. Most Setting
 * columns pass through Utility.CryptMD5String on write and Utility.DecryptMD5String on read, so
 * names used in WHERE clauses get the same transform before matching.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

namespace syvelin.Storage
{
    /// <summary>
    /// Holds no state of its own and only nests the three static stores. Eden works on a path
    /// passed to each call, while Setting and LocalUI each keep a separately set path.
    /// </summary>
    public class Data
    {
        // CACHE DB EVE
        public static class Eden
        {
            /// <summary>
            /// Row shape of the eve_project table that Eden queries. type selects the kind of entry
            /// ('objects', 'image' or 'audio' in the queries here), info is the text that is
            /// matched, and data holds the binary payload.
            /// </summary>
            public class eve_project
            {
                public string type { get; set; }
                public string info { get; set; }
                public byte[] data { get; set; }
            }

            // READ FROM PROJECT FILE .EVE
            public static string LoadProject(string pathDb)
            {
                // Starts as the empty string, which is what callers get when no row has type
                // 'objects' or when opening or reading the file throws.
                string jsonProject = "";
                try
                {
                    // pathDb goes straight into the connection string, so it must be a path the
                    // SQLite provider can open; each call opens and closes its own connection and
                    // keeps nothing between calls.
                    var connection = new SqliteConnection("Data Source=" + pathDb);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    // The type filter picks the 'objects' entries, and only their INFO text is
                    // read; the data column is not touched by this method.
                    cmd.CommandText = "SELECT INFO FROM eve_project WHERE type='objects'";
                    SqliteDataReader reader = cmd.ExecuteReader();

                    while (reader.Read())
                    {
                        // Only column 0 (INFO) is read because the inner loop breaks right after i
                        // == 0. The outer loop keeps reading rows, so the INFO of the last
                        // matching row wins: with rows 'A' then 'B' the result is 'B'.
                        for (int i = 0; i < reader.VisibleFieldCount; i++)
                        {
                            // The cast requires INFO to be text. A NULL value throws here, the
                            // catch logs it, and whatever was read from earlier rows is returned.
                            jsonProject = (string)reader.GetValue(i);
                            if (i == 0)
                            {
                                break;
                            }
                        }
                    }

                    reader.Close();
                    reader = null;
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    // Failures are only written to the console, so the caller cannot tell a
                    // missing file or table from a project with no 'objects' row, since both
                    // return the empty string.
                    Console.WriteLine(ex);
                }
                return jsonProject;
            }

            // READ FROM PROJECT FILE .EVE
            public static byte[] LoadImage(string pathDb, string strInfo, bool bUseLike = true)
            {
                // Stays null when no row matches, when every match has empty or NULL data, or when
                // anything throws.
                byte[] bytes = null;
                try
                {
                    // If UUID always like
                    // If filename -> Exactly match

                    string sqlCmd = "";
                    string strParam = "";
                    // With bUseLike the value is wrapped in % on both sides, so it matches
                    // anywhere inside info: strInfo 'a1b2' becomes '%a1b2%' and matches
                    // 'img_a1b2.png'. Any % or _ inside strInfo also acts as a LIKE wildcard, and
                    // SQLite's LIKE ignores case for ASCII letters by default.
                    if (bUseLike)
                    {
                        // data <> '' drops rows whose payload is an empty string. Comparing NULL
                        // yields NULL, so rows with NULL data are dropped too.
                        sqlCmd = "SELECT DATA FROM eve_project WHERE info like @INFO AND data <> '' AND type='image'";
                        strParam = "%" + strInfo + "%";
                    }
                    else
                    {
                        // The exact branch uses =, which under SQLite's default BINARY collation
                        // is case-sensitive, unlike the LIKE branch.
                        sqlCmd = "SELECT DATA FROM eve_project WHERE info=@INFO AND data <> '' AND type='image'";
                        strParam = strInfo;
                    }
                    var connection = new SqliteConnection("Data Source=" + pathDb);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = sqlCmd;
                    // strInfo, with or without the added % signs, is bound as a parameter rather
                    // than spliced into the SQL text, so quotes in it are matched as ordinary
                    // characters.
                    cmd.Parameters.AddWithValue("@INFO", strParam);
                    SqliteDataReader reader = cmd.ExecuteReader();

                    // Only the first returned row is taken. The query has no ORDER BY, so with
                    // several matches SQLite's row order decides which payload comes back.
                    while (reader.Read())
                    {
                        // The cast expects a BLOB. A data value stored as text makes it throw, and
                        // the catch then leaves bytes null.
                        bytes = (byte[])reader.GetValue(0);
                        break;
                    }

                    reader.Close();
                    reader = null;
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return bytes;
            }

            // READ FROM PROJECT FILE .EVE
            public static byte[] LoadAudio(string pathDb, string strInfo, bool bUseLike = true)
            {
                // Works like LoadImage but filters on type='audio'; the same LIKE and exact-match
                // rules, first-row choice and null result apply.
                byte[] bytes = null;
                try
                {
                    // If UUID always like
                    // If filename -> Exactly match

                    string sqlCmd = "";
                    string strParam = "";
                    if (bUseLike)
                    {
                        sqlCmd = "SELECT DATA FROM eve_project WHERE info like @INFO AND data <> '' AND type='audio'";
                        strParam = "%" + strInfo + "%";
                    }
                    else
                    {
                        sqlCmd = "SELECT DATA FROM eve_project WHERE info=@INFO AND data <> '' AND type='audio'";
                        strParam = strInfo;
                    }
                    var connection = new SqliteConnection("Data Source=" + pathDb);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = sqlCmd;
                    cmd.Parameters.AddWithValue("@INFO", strParam);
                    SqliteDataReader reader = cmd.ExecuteReader();

                    while (reader.Read())
                    {
                        bytes = (byte[])reader.GetValue(0);
                        break;
                    }

                    reader.Close();
                    reader = null;
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return bytes;
            }
        }

        // CACHE DB SETTING USER'S CONFIG
        public static class Setting
        {
            /// <summary>
            /// Database path shared by every Setting method. It is read each time a connection is
            /// opened, so assigning pathDb redirects all later calls without anything being
            /// reopened.
            /// </summary>
            static string _S_PATH_DB = "";

            // CACHE DB SERVER (LOGIN & LOGOUT)
            public static string pathDb { get => _S_PATH_DB; set => _S_PATH_DB = value; }
            /// <summary>
            /// One saved server entry whose NAME is the primary key of LOGIN. Apart from FAVORITE,
            /// which stays an integer, every field is written through Utility.CryptMD5String by
            /// SaveLogin and read back through Utility.DecryptMD5String.
            /// </summary>
            public class Login
            {
                public string NAME { get; set; }            // Name seting
                public string HOST { get; set; }            // Server host can access
                public string USER { get; set; }            // User login
                public string PASSWORD { get; set; }        // Password login
                public int FAVORITE { get; set; }           // Favorite server login. Only one favorite for auto login when app start.
                public string NOTIFICATION { get; set; }    // Notifications when server push message. IMPORTANT NEED DELETE WHEN APP UPGRADE NEW VERSION  
                public string IS_EDITABLE { get; set; }    // is editable
                public string AUTORESOLVEIP { get; set; }    // auto resolve ip
                /// <summary>
                /// New databases get all eight columns, with the last three declared NOT NULL. A
                /// LOGIN table created with fewer columns is extended by the ALTER statements
                /// below, whose columns have no NOT NULL and no default, so rows already present
                /// hold NULL there.
                /// </summary>
                public static string SQL_CREATE
                {
                    get
                    {
                        return "CREATE TABLE IF NOT EXISTS LOGIN(NAME TEXT PRIMARY KEY NOT NULL,HOST TEXT NOT NULL,USER TEXT NOT NULL,PASSWORD TEXT NOT NULL,FAVORITE INTEGER DEFAULT 0,NOTIFICATION TEXT NOT NULL,IS_EDITABLE TEXT NOT NULL,AUTORESOLVEIP TEXT NOT NULL)";
                    }
                }
                public static string SQL_ALTER_TABLE_NOTIFICATION
                {
                    get
                    {
                        return "ALTER TABLE LOGIN ADD NOTIFICATION TEXT";
                    }
                }
                public static string SQL_ALTER_TABLE_IS_EDITABLE
                {
                    get
                    {
                        return "ALTER TABLE LOGIN ADD IS_EDITABLE TEXT";
                    }
                }
                public static string SQL_ALTER_TABLE_AUTORESOLVEIP
                {
                    get
                    {
                        return "ALTER TABLE LOGIN ADD AUTORESOLVEIP TEXT";
                    }
                }
            }
            /// <summary>
            /// Display data kept per login. Only NAME goes through Utility.CryptMD5String; COLOR
            /// and COLORNAME are stored as given, and TEXTURE is a BLOB that may be NULL.
            /// </summary>
            public class LoginResources
            {
                public string NAME { get; set; }            // Name Login use to get resources
                public string COLOR { get; set; }           // Color on frame avatar on home screen
                public string COLORNAME { get; set; }       // Color Name on frame avatar on home screen
                public byte[] TEXTURE { get; set; }         // Image of main engine
                public static string SQL_CREATE
                {
                    get
                    {
                        return "CREATE TABLE IF NOT EXISTS LOGINRESOURCES(NAME TEXT PRIMARY KEY NOT NULL,COLOR TEXT NOT NULL,COLORNAME TEXT NOT NULL,TEXTURE BLOB)";
                    }
                }
            }
            /// <summary>
            /// Per-login DATA text. Both NAME and DATA are transformed on save, and DATA is the
            /// only column here that the schema lets be NULL.
            /// </summary>
            public class LoginResolve
            {
                public string NAME { get; set; }            // Name Login use to get resolve
                public string DATA { get; set; }            // Resolve
                public static string SQL_CREATE
                {
                    get
                    {
                        return "CREATE TABLE IF NOT EXISTS LOGINRESOLVE(NAME TEXT PRIMARY KEY NOT NULL,DATA TEXT DEFAULT NULL)";
                    }
                }
            }
            /// <summary>
            /// Maps a server serial to a stored MD5 text. Unlike the other Setting tables, both
            /// columns are stored and looked up exactly as given, with no transform.
            /// </summary>
            public class LocalDbMb5
            {
                public string SERVER { get; set; }          // Serial of server
                public string MD5 { get; set; }             // Md5 Name -> Get Md5 local to compapre md5 name from server
                public static string SQL_CREATE
                {
                    get
                    {
                        return "CREATE TABLE IF NOT EXISTS LOCALDBMD5(SERVER TEXT PRIMARY KEY NOT NULL,MD5 TEXT)";
                    }
                }
            }

            // CREATE TABLE IF NOT EXIST
            public static void Create()
            {
                // Can run on every start: the CREATE statements use IF NOT EXISTS and each ALTER
                // step tolerates a column that already exists. A failure in any CREATE jumps to
                // the outer catch, so the tables after it are not created.
                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    // The four tables are created one after another on the same connection, and
                    // each is independent of the others, so their order only matters for which
                    // ones exist after a failure.
                    SqliteCommand createLocalDbMd5 = connection.CreateCommand();
                    createLocalDbMd5.CommandText = LocalDbMb5.SQL_CREATE;
                    createLocalDbMd5.ExecuteNonQuery();
                    createLocalDbMd5.Connection = null;

                    SqliteCommand createLogin = connection.CreateCommand();
                    createLogin.CommandText = Login.SQL_CREATE;
                    createLogin.ExecuteNonQuery();
                    createLogin.Connection = null;

                    SqliteCommand createLoginResources = connection.CreateCommand();
                    createLoginResources.CommandText = LoginResources.SQL_CREATE;
                    createLoginResources.ExecuteNonQuery();
                    createLoginResources.Connection = null;

                    SqliteCommand createLoginResolve = connection.CreateCommand();
                    createLoginResolve.CommandText = LoginResolve.SQL_CREATE;
                    createLoginResolve.ExecuteNonQuery();
                    createLoginResolve.Connection = null;


                    // FOR OLD VERSION UPDATE
                    // BEFORE 3.2.2
                    try
                    {
                        // SQLite rejects ALTER TABLE ADD for a column that already exists, so on a
                        // current database each of these three statements throws. The empty catch
                        // swallows that error so the next column is still tried.
                        SqliteCommand addNotification = connection.CreateCommand();
                        addNotification.CommandText = Login.SQL_ALTER_TABLE_NOTIFICATION;
                        addNotification.ExecuteNonQuery();
                        addNotification.Connection = null;
                    }
                    catch { }

                    // For old version Update
                    // Before add editable condition to server
                    try
                    {
                        // Same pattern for IS_EDITABLE. Each ALTER has its own try, so one column
                        // already being present does not stop the others from being added.
                        SqliteCommand addIsEditable = connection.CreateCommand();
                        addIsEditable.CommandText = Login.SQL_ALTER_TABLE_IS_EDITABLE;
                        addIsEditable.ExecuteNonQuery();
                        addIsEditable.Connection = null;
                    }
                    catch { }

                    // For old version Update
                    // Before add auto resolve ip to server
                    try
                    {
                        SqliteCommand addAutoResolveIP = connection.CreateCommand();
                        addAutoResolveIP.CommandText = Login.SQL_ALTER_TABLE_AUTORESOLVEIP;
                        addAutoResolveIP.ExecuteNonQuery();
                        addAutoResolveIP.Connection = null;
                    }
                    catch { }




                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    // A failure here is only logged. Later Setting calls that need a missing table
                    // throw inside their own try and are logged the same way.
                    Console.WriteLine(ex);
                }
            }
            // REPLACE INTO LOGIN
            public static void SaveLogin(Login login, bool bOnlyOneFavorite = true)
            {
                // INSERT OR REPLACE keyed on the transformed NAME means saving a name that already
                // exists overwrites its whole row, while a new name adds one.
                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    // When bOnlyOneFavorite is set and this login has FAVORITE above 0, every
                    // row's FAVORITE is reset to 0 first, so it ends up the only favorite. With
                    // A=1 and B=0 stored, saving C with FAVORITE 1 leaves A=0, B=0, C=1. A login
                    // saved with FAVORITE 0, or with bOnlyOneFavorite false, leaves other rows
                    // untouched.
                    if (bOnlyOneFavorite)
                    {
                        SqliteCommand clearFavorites = connection.CreateCommand();
                        if (login.FAVORITE > 0)
                        {
                            clearFavorites.CommandText = "UPDATE LOGIN SET FAVORITE=0";
                            clearFavorites.ExecuteNonQuery();
                            clearFavorites.Connection = null;
                        }
                    }
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "INSERT OR REPLACE INTO LOGIN(NAME,HOST,USER,PASSWORD,FAVORITE,NOTIFICATION,IS_EDITABLE,AUTORESOLVEIP) VALUES(@NAME,@HOST,@USER,@PASSWORD,@FAVORITE,@NOTIFICATION,@IS_EDITABLE,@AUTORESOLVEIP)";
                    // Each text field is transformed before binding. If Utility.CryptMD5String
                    // returns null, the empty string is bound instead, which keeps the NOT NULL
                    // columns satisfied.
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptMD5String(login.NAME) ?? string.Empty);
                    cmd.Parameters.AddWithValue("@HOST", Utility.CryptMD5String(login.HOST) ?? string.Empty);
                    cmd.Parameters.AddWithValue("@USER", Utility.CryptMD5String(login.USER) ?? string.Empty);
                    cmd.Parameters.AddWithValue("@PASSWORD", Utility.CryptMD5String(login.PASSWORD) ?? string.Empty);
                    // FAVORITE is stored as the raw integer, which is what LoadAllLogins sorts on.
                    cmd.Parameters.AddWithValue("@FAVORITE", login.FAVORITE);
                    cmd.Parameters.AddWithValue("@NOTIFICATION", Utility.CryptMD5String(login.NOTIFICATION) ?? string.Empty);
                    cmd.Parameters.AddWithValue("@IS_EDITABLE", Utility.CryptMD5String(login.IS_EDITABLE) ?? string.Empty);
                    cmd.Parameters.AddWithValue("@AUTORESOLVEIP", Utility.CryptMD5String(login.AUTORESOLVEIP) ?? string.Empty);
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            // REPLACE INTO LOGINRESOURCES (Store resources to show before)
            public static void SaveLoginResources(LoginResources oResources)
            {
                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();

                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "INSERT OR REPLACE INTO LOGINRESOURCES(NAME,COLOR,COLORNAME,TEXTURE) VALUES(@NAME,@COLOR,@COLORNAME,@TEXTURE)";
                    // NAME is transformed the same way SaveLogin transforms it, so
                    // DeleteLoginResources finds the row with the same plain name.
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptMD5String(oResources.NAME) ?? string.Empty);
                    cmd.Parameters.AddWithValue("@COLOR", oResources.COLOR ?? string.Empty);
                    cmd.Parameters.AddWithValue("@COLORNAME", oResources.COLORNAME ?? string.Empty);
                    // The binary parameter is sized to the texture's length. With no texture the
                    // value is null, and LoadAllLoginsResources maps a NULL column back to a null
                    // array.
                    if (oResources.TEXTURE != null)
                    {
                        cmd.Parameters.Add("@TEXTURE", System.Data.DbType.Binary, oResources.TEXTURE.Length).Value = oResources.TEXTURE;
                    }
                    else
                    {
                        cmd.Parameters.Add("@TEXTURE", System.Data.DbType.Binary, 0).Value = null;
                    }
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;

                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            // REPLACE INTO LOGIN RESOLVE
            public static void SaveLoginResolve(LoginResolve oResolve)
            {
                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();

                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "INSERT OR REPLACE INTO LOGINRESOLVE(NAME,DATA) VALUES(@NAME,@DATA)";
                    // Both name and data are transformed, and a null result is bound as the empty
                    // string, so rows written here never hold NULL even though DATA allows it.
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptMD5String(oResolve.NAME) ?? string.Empty);
                    cmd.Parameters.AddWithValue("@DATA", Utility.CryptMD5String(oResolve.DATA) ?? string.Empty);
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;

                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            // DELETE LOGIN
            public static void DeleteLogin(string name)
            {
                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    // The name gets the same transform used on save so it matches the stored key,
                    // and an unknown name deletes nothing without raising an error. Only the LOGIN
                    // row goes; rows under the same name in LOGINRESOURCES and LOGINRESOLVE stay
                    // until their own delete methods run.
                    cmd.CommandText = "DELETE FROM LOGIN WHERE NAME=@NAME";
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptMD5String(name) ?? string.Empty);
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;
                    connection.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            // DELETE LOGIN RESOURCES
            public static void DeleteLoginResources(string name)
            {
                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    // Removes only the LOGINRESOURCES row for the transformed name; the LOGIN and
                    // LOGINRESOLVE entries are left as they are.
                    cmd.CommandText = "DELETE FROM LOGINRESOURCES WHERE NAME=@NAME";
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptMD5String(name) ?? string.Empty);
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;
                    connection.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            // DELETE LOGIN RESOLVE
            public static void DeleteLoginResolve(string name)
            {
                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    // Removes only the LOGINRESOLVE row for the transformed name; an unknown name
                    // affects zero rows.
                    cmd.CommandText = "DELETE FROM LOGINRESOLVE WHERE NAME=@NAME";
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptMD5String(name) ?? string.Empty);
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;
                    connection.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            // SET FAVORITE
            public static void SetFavoriteLogin(string name, bool bFavorite = true)
            {
                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    // Only the named row changes. Unlike SaveLogin, other favorites are not
                    // cleared, so setting a second row to 1 leaves two favorites. The flag goes
                    // into the SQL as the literal 1 or 0, while the name is bound as a parameter.
                    cmd.CommandText = "UPDATE LOGIN SET FAVORITE=" + (bFavorite == true ? "1" : "0") + " WHERE NAME=@NAME";
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptMD5String(name) ?? string.Empty);
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            // SET ISEDTIABLE
            public static void SetIsEditableLogin(string name, bool bIsEditable = true)
            {
                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "UPDATE LOGIN SET IS_EDITABLE=@IS_EDITABLE WHERE NAME=@NAME";
                    // IS_EDITABLE is stored as the transformed text 'true' or 'false', not the
                    // '1'/'0' that SetAutoResolveIPLogin writes for its column, so code reading
                    // the decoded values must compare against the matching spelling.
                    cmd.Parameters.AddWithValue("@IS_EDITABLE", Utility.CryptMD5String(bIsEditable == true ? "true" : "false") ?? string.Empty);
                    // An unknown name updates zero rows and creates none; the row must already
                    // exist from SaveLogin.
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptMD5String(name) ?? string.Empty);
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            // SET AUTORESOLVEIP
            public static void SetAutoResolveIPLogin(string name, bool bAutoResolveIP = false)
            {
                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    // AUTORESOLVEIP is written here as the text "1"/"0" with the same
                    // transform SaveLogin applies, so LoadLogin can pass it through
                    // Utility.DecryptMD5String.
                    cmd.CommandText = "UPDATE LOGIN SET AUTORESOLVEIP=@AUTORESOLVEIP WHERE NAME=@NAME";
                    cmd.Parameters.AddWithValue("@AUTORESOLVEIP", Utility.CryptMD5String(bAutoResolveIP == true ? "1" : "0") ?? string.Empty);
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptMD5String(name) ?? string.Empty);
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }


            // LOAD
            public static Login LoadLogin(string name)
            {
                Login oLogin = null;
                try
                {
                    bool bData = false;
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    // NAME is not selected, because the returned object's NAME is set from the
                    // argument rather than decoded from the row.
                    cmd.CommandText = "SELECT HOST,USER,PASSWORD,FAVORITE,NOTIFICATION,IS_EDITABLE,AUTORESOLVEIP FROM LOGIN WHERE NAME=@NAME";
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptMD5String(name) ?? string.Empty);
                    SqliteDataReader reader = cmd.ExecuteReader();
                    // The object is created before any row is read and is discarded below if none
                    // was found.
                    oLogin = new Login();
                    // NAME is the primary key, so at most one row comes back, and bData becomes
                    // true as soon as any column of it is read.
                    while (reader.Read())
                    {
                        for (int i = 0; i < reader.VisibleFieldCount; i++)
                        {
                            // Columns are matched by name rather than position, so the order of
                            // the SELECT list does not matter. HOST, USER and PASSWORD are NOT
                            // NULL in the schema, so the string casts hold for them.
                            if (reader.GetName(i) == "HOST")
                            {
                                oLogin.HOST = Utility.DecryptMD5String((string)reader.GetValue(i));
                            }
                            else if (reader.GetName(i) == "USER")
                            {
                                oLogin.USER = Utility.DecryptMD5String((string)reader.GetValue(i));
                            }
                            else if (reader.GetName(i) == "PASSWORD")
                            {
                                oLogin.PASSWORD = Utility.DecryptMD5String((string)reader.GetValue(i));
                            }
                            else if (reader.GetName(i) == "FAVORITE")
                            {
                                oLogin.FAVORITE = reader.GetInt32(i);
                            }
                            else if (reader.GetName(i) == "NOTIFICATION")
                            {
                                // NOTIFICATION, IS_EDITABLE and AUTORESOLVEIP may be NULL in rows
                                // that existed before an ALTER added the column. Those map to the
                                // empty string instead of being decoded.
                                oLogin.NOTIFICATION = reader.IsDBNull(i) == true ? string.Empty : Utility.DecryptMD5String(reader.GetString(i));
                            }
                            else if (reader.GetName(i) == "IS_EDITABLE")
                            {
                                oLogin.IS_EDITABLE = reader.IsDBNull(i) == true ? string.Empty : Utility.DecryptMD5String(reader.GetString(i));
                            }
                            else if (reader.GetName(i) == "AUTORESOLVEIP")
                            {
                                oLogin.AUTORESOLVEIP = reader.IsDBNull(i) == true ? string.Empty : Utility.DecryptMD5String(reader.GetString(i));
                            }

                            bData = true;
                        }
                    }

                    reader.Close();
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                    // A name with no row yields null, so callers can tell an unsaved name from an
                    // entry whose fields are empty.
                    if (bData)
                    {
                        oLogin.NAME = name;
                    }
                    else
                    {
                        oLogin = null;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return oLogin;
            }

            public static List<LoginResources> LoadAllLoginsResources()
            {
                // The list is never null. With no rows, or a failure before the first row, it
                // comes back empty; a failure partway through returns the rows added so far.
                List<LoginResources> listResources = new List<LoginResources>();
                try
                {
                    bool bData = false;
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT * FROM LOGINRESOURCES";
                    SqliteDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        LoginResources oLoginResources = new LoginResources();
                        // bData is reset for each row and set by any column, so every row read is
                        // added; it stays false only for a result with no columns.
                        bData = false;
                        for (int i = 0; i < reader.VisibleFieldCount; i++)
                        {
                            if (reader.GetName(i) == "NAME")
                            {
                                // NAME is decoded, while COLOR and COLORNAME come back as stored,
                                // matching how SaveLoginResources wrote them.
                                oLoginResources.NAME = Utility.DecryptMD5String((string)reader.GetValue(i));
                            }
                            else if (reader.GetName(i) == "COLOR")
                            {
                                oLoginResources.COLOR = (string)reader.GetValue(i);
                            }
                            else if (reader.GetName(i) == "COLORNAME")
                            {
                                oLoginResources.COLORNAME = (string)reader.GetValue(i);
                            }
                            else if (reader.GetName(i) == "TEXTURE")
                            {
                                // TEXTURE may be NULL when SaveLoginResources had no image, and
                                // that case comes back as a null array rather than an empty one.
                                if (reader.IsDBNull(i))
                                {
                                    oLoginResources.TEXTURE = null;
                                }
                                else
                                {
                                    oLoginResources.TEXTURE = (byte[])reader.GetValue(i);
                                }
                            }

                            bData = true;
                        }
                        if (bData == true)
                        {
                            listResources.Add(oLoginResources);
                        }
                        else
                        {
                            oLoginResources = null;
                        }
                    }

                    reader.Close();
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return listResources;
            }

            public static List<Login> LoadAllLogins()
            {
                // Like the resources list, this is never null; a failure returns the logins read
                // before it.
                List<Login> listLogin = new List<Login>();
                try
                {
                    bool bData = false;
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    // ORDER BY FAVORITE DESC puts favorites first, so FAVORITE values 0, 1, 0 come
                    // back as 1, 0, 0. Rows with equal FAVORITE have no defined order.
                    cmd.CommandText = "SELECT * FROM LOGIN ORDER BY FAVORITE DESC";
                    SqliteDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        Login oLogin = new Login();
                        bData = false;
                        for (int i = 0; i < reader.VisibleFieldCount; i++)
                        {
                            if (reader.GetName(i) == "NAME")
                            {
                                // Here NAME is decoded from the row because SELECT * includes it,
                                // unlike LoadLogin, which copies the caller's name.
                                oLogin.NAME = Utility.DecryptMD5String((string)reader.GetValue(i));
                            }
                            else if (reader.GetName(i) == "HOST")
                            {
                                oLogin.HOST = Utility.DecryptMD5String((string)reader.GetValue(i));
                            }
                            else if (reader.GetName(i) == "USER")
                            {
                                oLogin.USER = Utility.DecryptMD5String((string)reader.GetValue(i));
                            }
                            else if (reader.GetName(i) == "PASSWORD")
                            {
                                oLogin.PASSWORD = Utility.DecryptMD5String((string)reader.GetValue(i));
                            }
                            else if (reader.GetName(i) == "FAVORITE")
                            {
                                oLogin.FAVORITE = reader.GetInt32(i);
                            }
                            else if (reader.GetName(i) == "NOTIFICATION")
                            {
                                // Same NULL handling as LoadLogin for the three columns that an
                                // ALTER may have added after rows already existed.
                                oLogin.NOTIFICATION = reader.IsDBNull(i) == true ? string.Empty : Utility.DecryptMD5String(reader.GetString(i));
                            }
                            else if (reader.GetName(i) == "IS_EDITABLE")
                            {
                                oLogin.IS_EDITABLE = reader.IsDBNull(i) == true ? string.Empty : Utility.DecryptMD5String(reader.GetString(i));
                            }
                            else if (reader.GetName(i) == "AUTORESOLVEIP")
                            {
                                oLogin.AUTORESOLVEIP = reader.IsDBNull(i) == true ? string.Empty : Utility.DecryptMD5String(reader.GetString(i));
                            }

                            bData = true;
                        }
                        if (bData == true)
                        {
                            listLogin.Add(oLogin);
                        }
                        else
                        {
                            oLogin = null;
                        }
                    }

                    reader.Close();
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return listLogin;
            }

            public static List<LoginResolve> LoadAllLoginsResolve()
            {
                List<LoginResolve> listResolve = new List<LoginResolve>();
                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT * FROM LOGINRESOLVE";
                    SqliteDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // There is no presence check here: each row read is added to the list.
                        LoginResolve oLoginResolve = new LoginResolve();
                        for (int i = 0; i < reader.VisibleFieldCount; i++)
                        {
                            if (reader.GetName(i) == "NAME")
                            {
                                oLoginResolve.NAME = Utility.DecryptMD5String((string)reader.GetValue(i));
                            }
                            else if (reader.GetName(i) == "DATA")
                            {
                                // DATA is declared nullable, and the string cast depends on rows
                                // having been written by SaveLoginResolve, which never stores
                                // NULL. A NULL would throw here, and the catch returns the rows
                                // added before it.
                                oLoginResolve.DATA = Utility.DecryptMD5String((string)reader.GetValue(i));
                            }
                        }
                        listResolve.Add(oLoginResolve);
                    }
                    reader.Close();
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return listResolve;
            }

            public static LoginResolve LoadLoginResolve(string name)
            {
                LoginResolve oLoginResolve = null;
                try
                {
                    bool bData = false;
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT DATA FROM LOGINRESOLVE WHERE NAME=@NAME";
                    cmd.Parameters.AddWithValue("@NAME", Utility.CryptMD5String(name) ?? string.Empty);
                    SqliteDataReader reader = cmd.ExecuteReader();
                    // Built before reading and replaced by null below if the name has no row;
                    // since NAME is the primary key, at most one row is read.
                    oLoginResolve = new LoginResolve();
                    while (reader.Read())
                    {
                        for (int i = 0; i < reader.VisibleFieldCount; i++)
                        {
                            if (reader.GetName(i) == "DATA")
                            {
                                oLoginResolve.DATA = Utility.DecryptMD5String((string)reader.GetValue(i));
                            }
                            bData = true;
                        }
                    }
                    reader.Close();
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                    if (bData == true)
                    {
                        // NAME is the caller's plain argument, not the stored transformed key.
                        oLoginResolve.NAME = name;
                    }
                    else
                    {
                        oLoginResolve = null;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return oLoginResolve;
            }

            // Local Database Md5
            // SAVE
            public static void SaveLocalDbMd5(LocalDbMb5 localDbMd5)
            {
                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();

                    SqliteCommand cmd = connection.CreateCommand();
                    // SERVER is the primary key, so saving again for the same serial replaces its
                    // MD5. Both values are stored without a transform, and null ones as the empty
                    // string.
                    cmd.CommandText = "INSERT OR REPLACE INTO LOCALDBMD5(SERVER,MD5) VALUES(@SERVER,@MD5)";
                    cmd.Parameters.AddWithValue("@SERVER", localDbMd5.SERVER ?? string.Empty);
                    cmd.Parameters.AddWithValue("@MD5", localDbMd5.MD5 ?? string.Empty);
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;

                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            // LOAD
            public static LocalDbMb5 LoadLocalDbMd5(string strSerialServer)
            {
                LocalDbMb5 oLocalDbMb5 = null;
                try
                {
                    bool bData = false;
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT MD5 FROM LOCALDBMD5 WHERE SERVER=@SERVER";
                    // A null serial is coalesced the same way SaveLocalDbMd5 coalesces a null
                    // SERVER, so the two calls meet on the same key.
                    cmd.Parameters.AddWithValue("@SERVER", strSerialServer ?? string.Empty);
                    SqliteDataReader reader = cmd.ExecuteReader();
                    oLocalDbMb5 = new LocalDbMb5();
                    // Only column 0 (MD5) is selected, and with SERVER as primary key the loop
                    // runs at most once. The result is null when the serial has no row.
                    while (reader.Read())
                    {
                        oLocalDbMb5.MD5 = (string)reader.GetValue(0);
                        bData = true;
                    }
                    reader.Close();
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                    if (bData == true)
                    {
                        oLocalDbMb5.SERVER = strSerialServer;
                    }
                    else
                    {
                        oLocalDbMb5 = null;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return oLocalDbMb5;
            }
            // DELETE
            public static void DeleteLocalDbMd5(string strSerialServer)
            {
                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    // Deletes by the untransformed serial, matching how SaveLocalDbMd5 stored it;
                    // an unknown serial removes nothing.
                    cmd.CommandText = "DELETE FROM LOCALDBMD5 WHERE SERVER=@SERVER";
                    cmd.Parameters.AddWithValue("@SERVER", strSerialServer ?? string.Empty);
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;
                    connection.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
        }

        // SETTING USER'S CONFIG
        public static class LocalUI
        {
            /// <summary>
            /// Path for the UI store, kept apart from Setting's field, so the two stores can point
            /// at different files or the same one. Every LocalUI method reads it when opening its
            /// connection.
            /// </summary>
            static string _S_PATH_DB = "";

            // CACHE DB SERVER (LOGIN & LOGOUT)
            public static string pathDb { get => _S_PATH_DB; set => _S_PATH_DB = value; }
            /// <summary>
            /// One UI record per user. USER is the primary key, and all three values are stored as
            /// given, without the transform Setting applies.
            /// </summary>
            public class UI
            {
                public string USER { get; set; }            // User login
                public string JSON_UI { get; set; }            // JSON Config
                public string GUI_UUID { get; set; }            // ID in Databse
                public static string SQL_CREATE
                {
                    get
                    {
                        return "CREATE TABLE IF NOT EXISTS UI(USER TEXT PRIMARY KEY NOT NULL,JSON_UI TEXT,GUI_UUID TEXT)";
                    }
                }
            }

            // CREATE TABLE IF NOT EXIST
            public static void Create()
            {
                try
                {
                    // Creates only the UI table; unlike Setting.Create there is no step that adds
                    // columns to an existing table.
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = UI.SQL_CREATE;
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;
                    connection.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            // REPLACE INTO UI
            public static void SaveUI(UI ui)
            {
                // A null record, or an empty USER, JSON_UI or GUI_UUID, returns without writing. A
                // blank value therefore never overwrites a stored one, and the caller gets no
                // signal that nothing was saved.
                if (ui == null)
                    return;

                if (string.IsNullOrEmpty(ui.USER))
                    return;

                if (string.IsNullOrEmpty(ui.JSON_UI))
                    return;

                if (string.IsNullOrEmpty(ui.GUI_UUID))
                    return;

                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    // INSERT OR REPLACE on the USER key keeps one row per user, so a second save
                    // for the same user replaces both JSON_UI and GUI_UUID.
                    cmd.CommandText = "INSERT OR REPLACE INTO UI(USER,JSON_UI,GUI_UUID) VALUES(@USER,@JSON_UI,@GUI_UUID)";
                    cmd.Parameters.AddWithValue("@USER", ui.USER);
                    cmd.Parameters.AddWithValue("@JSON_UI", ui.JSON_UI);
                    cmd.Parameters.AddWithValue("@GUI_UUID", ui.GUI_UUID);
                    cmd.ExecuteNonQuery();
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            // LOAD
            public static UI LoadUI(string user)
            {
                UI oUI = null;
                try
                {
                    bool bData = false;
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT * FROM UI WHERE USER=@USER";
                    // A null user is looked up as the empty string, a key SaveUI refuses to write.
                    cmd.Parameters.AddWithValue("@USER", user ?? string.Empty);
                    SqliteDataReader reader = cmd.ExecuteReader();
                    oUI = new UI();
                    // USER is the primary key, so at most one row is read, and bData turns true
                    // with its first column.
                    while (reader.Read())
                    {
                        for (int i = 0; i < reader.VisibleFieldCount; i++)
                        {
                            if (reader.GetName(i) == "USER")
                            {
                                oUI.USER = (string)reader.GetValue(i);
                            }
                            else if (reader.GetName(i) == "JSON_UI")
                            {
                                oUI.JSON_UI = (string)reader.GetValue(i);
                            }
                            else if (reader.GetName(i) == "GUI_UUID")
                            {
                                // JSON_UI and GUI_UUID are nullable in the schema, but SaveUI only
                                // ever writes non-empty values for them.
                                oUI.GUI_UUID = (string)reader.GetValue(i);
                            }
                            bData = true;
                        }
                    }

                    reader.Close();
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;
                    // A user with no row yields null rather than an empty UI object.
                    if (!bData)
                    {
                        oUI = null;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return oUI;
            }

            public static List<UI> LoadAllUI()
            {

                // Unlike Setting's list loaders, this starts as null and is created only after the
                // query runs. A failure opening the database or running the SELECT therefore
                // returns null instead of an empty list, so callers have to handle both.
                List<UI> listUI = null;
                try
                {
                    var connection = new SqliteConnection("Data Source=" + _S_PATH_DB);
                    connection.Open();
                    SqliteCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT * FROM UI";
                    SqliteDataReader reader = cmd.ExecuteReader();
                    listUI = new List<UI>();
                    while (reader.Read())
                    {
                        UI oUI = new UI();
                        for (int i = 0; i < reader.VisibleFieldCount; i++)
                        {
                            if (reader.GetName(i) == "USER")
                            {
                                oUI.USER = (string)reader.GetValue(i);
                            }
                            else if (reader.GetName(i) == "JSON_UI")
                            {
                                oUI.JSON_UI = (string)reader.GetValue(i);
                            }
                            else if (reader.GetName(i) == "GUI_UUID")
                            {
                                oUI.GUI_UUID = (string)reader.GetValue(i);
                            }
                        }
                        // Every row is added without a presence check; a failure partway through
                        // returns the rows read so far.
                        listUI.Add(oUI);
                    }

                    reader.Close();
                    cmd.Connection = null;
                    connection.Close();
                    connection = null;

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return listUI;
            }
        }
    }
}
