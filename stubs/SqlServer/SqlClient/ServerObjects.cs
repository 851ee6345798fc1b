// Stand-in for SQL Server's built-in objects on PostgreSQL: the sys.* catalog views, the
// INFORMATION_SCHEMA views, xp_fileexist, @@SERVERNAME, SERVERPROPERTY, the dbo schema, the
// Turkish_CS_AS collation, bit/int comparisons and legacy.sp_InProc, created on each database the
// program connects to (once per process and database) so that its SQL Server statements find them.
using System.Collections.Concurrent;
using Npgsql;

namespace Microsoft.Data.SqlClient;

internal static class ServerObjects
{
    private const string Marker = "SQL Server stand-in objects v2";

    private static readonly ConcurrentDictionary<string, bool> Ensured = new();

    public static string DatabaseKey(NpgsqlConnectionStringBuilder b) => b.Host + ":" + b.Port + "/" + b.Database;

    public static string DatabaseKey(NpgsqlConnection conn) => conn.Host + ":" + conn.Port + "/" + conn.Database;

    public static void Forget(string host, int port, string database)
    {
        Ensured.TryRemove(host + ":" + port + "/" + database, out _);
        NameCatalog.InvalidateDatabase(host, port, database);
    }

    /// <summary>
    /// Creates the objects on the database the (PostgreSQL) connection string names, through a
    /// connection of its own. A database that cannot be reached is left alone: the caller's own
    /// open then reports the error.
    /// </summary>
    public static void Ensure(string npgsqlConnectionString)
    {
        if (string.IsNullOrEmpty(npgsqlConnectionString)) return;
        var b = new NpgsqlConnectionStringBuilder(npgsqlConnectionString);
        if (string.IsNullOrEmpty(b.Database)) return;
        var key = DatabaseKey(b);
        if (Ensured.ContainsKey(key)) return;
        try
        {
            b.Pooling = true;
            using var conn = new NpgsqlConnection(b.ConnectionString);
            conn.Open();
            using (var check = new NpgsqlCommand(
                "SELECT obj_description(to_regnamespace('sys'), 'pg_namespace') = @m AND to_regprocedure('sys.xp_fileexist(text)') IS NOT NULL " +
                "AND EXISTS (SELECT 1 FROM pg_cast WHERE castsource = 'integer'::regtype AND casttarget = 'boolean'::regtype AND castcontext = 'a')", conn))
            {
                check.Parameters.AddWithValue("m", Marker);
                if (check.ExecuteScalar() is true) { Ensured[key] = true; return; }
            }
            using var tx = conn.BeginTransaction();
            using (var cmd = new NpgsqlCommand(Script.Replace("@@MARKER@@", Marker), conn, tx)) cmd.ExecuteNonQuery();
            tx.Commit();
            Ensured[key] = true;
            NameCatalog.InvalidateDatabase(b.Host, b.Port, b.Database);
        }
        catch (PostgresException ex) when (ex.SqlState == "3D000" || ex.SqlState == "28P01" || ex.SqlState == "28000")
        {
        }
        catch (NpgsqlException)
        {
        }
    }

    private const string Script = @"
SELECT pg_advisory_xact_lock(72150411);
CREATE SCHEMA IF NOT EXISTS dbo;
CREATE SCHEMA IF NOT EXISTS sys;
CREATE SCHEMA IF NOT EXISTS legacy;

DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_collation WHERE collname = 'Turkish_CS_AS') THEN
    CREATE COLLATION public.""Turkish_CS_AS"" (provider = icu, locale = 'tr-TR');
  END IF;
END $$;

CREATE OR REPLACE VIEW sys.databases AS
SELECT d.datname::text AS name,
       CASE d.datname WHEN 'postgres' THEN 1 WHEN 'template0' THEN 2 WHEN 'template1' THEN 3 ELSE d.oid::bigint END AS database_id,
       d.datcollate::text AS collation_name,
       CASE WHEN d.datallowconn THEN 'ONLINE' ELSE 'OFFLINE' END AS state_desc,
       CASE WHEN d.datallowconn THEN 'MULTI_USER' ELSE 'SINGLE_USER' END AS user_access_desc,
       pg_get_userbyid(d.datdba)::text AS owner_name
FROM pg_database d;

CREATE OR REPLACE VIEW sys.schemas AS
SELECT n.nspname::text AS name, n.oid::bigint AS schema_id, n.nspowner::bigint AS principal_id
FROM pg_namespace n
WHERE n.nspname NOT LIKE 'pg\_%';

CREATE OR REPLACE VIEW sys.objects AS
SELECT c.relname::text AS name, c.oid::bigint AS object_id, c.relnamespace::bigint AS schema_id,
       CASE WHEN c.relkind IN ('r','p') THEN 'U' ELSE 'V' END::text AS type,
       CASE WHEN c.relkind IN ('r','p') THEN 'USER_TABLE' ELSE 'VIEW' END::text AS type_desc,
       0::bigint AS parent_object_id
FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
WHERE c.relkind IN ('r','p','v','m') AND n.nspname NOT IN ('pg_catalog','information_schema','sys') AND n.nspname NOT LIKE 'pg\_%'
UNION ALL
SELECT con.conname::text, con.oid::bigint, c.relnamespace::bigint,
       CASE con.contype WHEN 'p' THEN 'PK' WHEN 'f' THEN 'F' WHEN 'u' THEN 'UQ' ELSE 'C' END,
       CASE con.contype WHEN 'p' THEN 'PRIMARY_KEY_CONSTRAINT' WHEN 'f' THEN 'FOREIGN_KEY_CONSTRAINT' WHEN 'u' THEN 'UNIQUE_CONSTRAINT' ELSE 'CHECK_CONSTRAINT' END,
       con.conrelid::bigint
FROM pg_constraint con JOIN pg_class c ON c.oid = con.conrelid JOIN pg_namespace n ON n.oid = c.relnamespace
WHERE con.contype IN ('p','f','u','c') AND n.nspname NOT IN ('pg_catalog','information_schema','sys')
UNION ALL
SELECT p.proname::text, p.oid::bigint, p.pronamespace::bigint,
       CASE p.prokind WHEN 'p' THEN 'P' ELSE 'FN' END,
       CASE p.prokind WHEN 'p' THEN 'SQL_STORED_PROCEDURE' ELSE 'SQL_SCALAR_FUNCTION' END,
       0::bigint
FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
WHERE n.nspname NOT IN ('pg_catalog','information_schema','sys');

CREATE OR REPLACE VIEW sys.tables AS
SELECT c.relname::text AS name, c.oid::bigint AS object_id, c.relnamespace::bigint AS schema_id,
       'U'::text AS type, 'USER_TABLE'::text AS type_desc
FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
WHERE c.relkind IN ('r','p') AND n.nspname NOT IN ('pg_catalog','information_schema','sys') AND n.nspname NOT LIKE 'pg\_%';

CREATE OR REPLACE VIEW sys.views AS
SELECT c.relname::text AS name, c.oid::bigint AS object_id, c.relnamespace::bigint AS schema_id,
       'V'::text AS type, 'VIEW'::text AS type_desc
FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
WHERE c.relkind IN ('v','m') AND n.nspname NOT IN ('pg_catalog','information_schema','sys') AND n.nspname NOT LIKE 'pg\_%';

CREATE OR REPLACE VIEW sys.procedures AS
SELECT p.proname::text AS name, p.oid::bigint AS object_id, p.pronamespace::bigint AS schema_id, 'P'::text AS type
FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
WHERE p.prokind = 'p' AND n.nspname NOT IN ('pg_catalog','information_schema','sys');

CREATE OR REPLACE VIEW sys.columns AS
SELECT a.attrelid::bigint AS object_id, a.attname::text AS name, a.attnum::int AS column_id,
       a.atttypid::bigint AS system_type_id, a.atttypid::bigint AS user_type_id,
       (CASE WHEN a.attlen > 0 THEN a.attlen WHEN a.atttypmod > 4 THEN a.atttypmod - 4 ELSE -1 END)::int AS max_length,
       NOT a.attnotnull AS is_nullable, (a.attidentity <> '') AS is_identity, (a.attgenerated <> '') AS is_computed
FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid JOIN pg_namespace n ON n.oid = c.relnamespace
WHERE a.attnum > 0 AND NOT a.attisdropped AND c.relkind IN ('r','p','v','m')
  AND n.nspname NOT IN ('pg_catalog','information_schema') AND n.nspname NOT LIKE 'pg\_%';

CREATE OR REPLACE VIEW sys.foreign_keys AS
SELECT con.conname::text AS name, con.oid::bigint AS object_id, c.relnamespace::bigint AS schema_id,
       con.conrelid::bigint AS parent_object_id, con.confrelid::bigint AS referenced_object_id,
       'F'::text AS type, 'FOREIGN_KEY_CONSTRAINT'::text AS type_desc,
       CASE con.confdeltype WHEN 'c' THEN 'CASCADE' WHEN 'n' THEN 'SET_NULL' WHEN 'd' THEN 'SET_DEFAULT' ELSE 'NO_ACTION' END::text AS delete_referential_action_desc,
       CASE con.confupdtype WHEN 'c' THEN 'CASCADE' WHEN 'n' THEN 'SET_NULL' WHEN 'd' THEN 'SET_DEFAULT' ELSE 'NO_ACTION' END::text AS update_referential_action_desc
FROM pg_constraint con JOIN pg_class c ON c.oid = con.conrelid
WHERE con.contype = 'f';

CREATE OR REPLACE VIEW sys.indexes AS
SELECT i.indrelid::bigint AS object_id, ic.relname::text AS name, i.indexrelid::bigint AS index_id,
       CASE WHEN i.indisclustered OR i.indisprimary THEN 'CLUSTERED' ELSE 'NONCLUSTERED' END::text AS type_desc,
       i.indisunique AS is_unique, i.indisprimary AS is_primary_key,
       EXISTS (SELECT 1 FROM pg_constraint u WHERE u.conindid = i.indexrelid AND u.contype = 'u') AS is_unique_constraint,
       i.indpred IS NOT NULL AS has_filter, pg_get_expr(i.indpred, i.indrelid) AS filter_definition
FROM pg_index i JOIN pg_class ic ON ic.oid = i.indexrelid;

CREATE OR REPLACE VIEW sys.information_schema_tables AS
SELECT current_database()::text AS ""TABLE_CATALOG"", t.table_schema::text AS ""TABLE_SCHEMA"",
       t.table_name::text AS ""TABLE_NAME"", t.table_type::text AS ""TABLE_TYPE""
FROM information_schema.tables t
WHERE t.table_schema NOT IN ('pg_catalog','information_schema','sys') AND t.table_schema NOT LIKE 'pg\_%';

CREATE OR REPLACE VIEW sys.information_schema_columns AS
SELECT current_database()::text AS ""TABLE_CATALOG"", c.table_schema::text AS ""TABLE_SCHEMA"",
       c.table_name::text AS ""TABLE_NAME"", c.column_name::text AS ""COLUMN_NAME"",
       c.ordinal_position::int AS ""ORDINAL_POSITION"", c.column_default::text AS ""COLUMN_DEFAULT"",
       c.is_nullable::text AS ""IS_NULLABLE"", c.data_type::text AS ""DATA_TYPE"",
       c.character_maximum_length::int AS ""CHARACTER_MAXIMUM_LENGTH"",
       c.numeric_precision::int AS ""NUMERIC_PRECISION"", c.numeric_scale::int AS ""NUMERIC_SCALE""
FROM information_schema.columns c
WHERE c.table_schema NOT IN ('pg_catalog','information_schema','sys') AND c.table_schema NOT LIKE 'pg\_%';

-- xp_fileexist as the server sees the path: File Exists, File is a Directory, Parent Directory Exists.
CREATE OR REPLACE FUNCTION sys.xp_fileexist(path text)
RETURNS TABLE(""File Exists"" smallint, ""File is a Directory"" smallint, ""Parent Directory Exists"" smallint)
LANGUAGE plpgsql AS $f$
DECLARE st record; parent text; parent_dir boolean;
BEGIN
  SELECT * INTO st FROM pg_stat_file(path, true);
  parent := regexp_replace(rtrim(path, '/\'), '[/\\][^/\\]*$', '');
  IF parent = '' THEN parent := '/'; END IF;
  SELECT s.isdir INTO parent_dir FROM pg_stat_file(parent, true) s;
  RETURN QUERY SELECT (st.size IS NOT NULL AND NOT COALESCE(st.isdir, false))::int::smallint,
                      COALESCE(st.isdir, false)::int::smallint,
                      COALESCE(parent_dir, false)::int::smallint;
END $f$;

CREATE OR REPLACE FUNCTION sys.servername() RETURNS text LANGUAGE plpgsql AS $f$
BEGIN
  RETURN btrim(pg_read_file('/etc/hostname'), E' \r\n\t');
EXCEPTION WHEN OTHERS THEN
  RETURN COALESCE(host(inet_server_addr()), 'localhost');
END $f$;

CREATE OR REPLACE FUNCTION sys.serverproperty(property text) RETURNS text LANGUAGE sql AS $f$
SELECT CASE lower(property)
  WHEN 'machinename' THEN sys.servername()
  WHEN 'servername' THEN sys.servername()
  WHEN 'productversion' THEN current_setting('server_version')
  WHEN 'edition' THEN 'PostgreSQL'
  WHEN 'collation' THEN (SELECT datcollate::text FROM pg_database WHERE datname = current_database())
  WHEN 'instancedefaultdatapath' THEN current_setting('data_directory')
  ELSE NULL END
$f$;

-- dbo.uuid2guid, which the model's default ([dbo].[uuid2guid](newid())) calls: the uuid with the
-- first three groups in the byte order a .NET Guid keeps them (little-endian).
CREATE OR REPLACE FUNCTION dbo.uuid2guid(u uuid) RETURNS uuid LANGUAGE sql IMMUTABLE AS $f$
SELECT (substr(h, 7, 2) || substr(h, 5, 2) || substr(h, 3, 2) || substr(h, 1, 2) ||
        substr(h, 11, 2) || substr(h, 9, 2) || substr(h, 15, 2) || substr(h, 13, 2) || substr(h, 17))::uuid
FROM (SELECT replace(u::text, '-', '') AS h) x
$f$;

-- T-SQL compares bit columns with 0 and 1.
CREATE OR REPLACE FUNCTION sys.bool_eq_int(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 = ($2 <> 0)';
CREATE OR REPLACE FUNCTION sys.bool_ne_int(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 <> ($2 <> 0)';
CREATE OR REPLACE FUNCTION sys.int_eq_bool(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT ($1 <> 0) = $2';
CREATE OR REPLACE FUNCTION sys.int_ne_bool(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT ($1 <> 0) <> $2';
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '=' AND oprleft = 'boolean'::regtype AND oprright = 'integer'::regtype) THEN
    CREATE OPERATOR public.= (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = sys.bool_eq_int, COMMUTATOR = OPERATOR(public.=), NEGATOR = OPERATOR(public.<>));
    CREATE OPERATOR public.<> (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = sys.bool_ne_int, COMMUTATOR = OPERATOR(public.<>), NEGATOR = OPERATOR(public.=));
    CREATE OPERATOR public.= (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = sys.int_eq_bool, COMMUTATOR = OPERATOR(public.=), NEGATOR = OPERATOR(public.<>));
    CREATE OPERATOR public.<> (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = sys.int_ne_bool, COMMUTATOR = OPERATOR(public.<>), NEGATOR = OPERATOR(public.=));
  END IF;
  -- T-SQL concatenates strings with +.
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprleft = 'text'::regtype AND oprright = 'text'::regtype) THEN
    CREATE OPERATOR public.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = pg_catalog.textcat);
  END IF;
END $$;

-- T-SQL stores 0 and 1 into bit columns: an integer is assigned to a boolean column as SQL Server
-- converts it (needs a superuser; without one, such statements keep failing as before).
DO $$ BEGIN
  UPDATE pg_cast SET castcontext = 'a' WHERE castsource = 'integer'::regtype AND casttarget = 'boolean'::regtype AND castcontext = 'e';
EXCEPTION WHEN insufficient_privilege THEN NULL;
END $$;

-- legacy.sp_InProc @enable, @msg: marks for this session whether the program's own processing is
-- switched on, and why (the accounting form calls it around its saves).
CREATE OR REPLACE PROCEDURE legacy.""sp_InProc""(enable integer, msg text) LANGUAGE plpgsql AS $f$
BEGIN
  PERFORM set_config('legacy.inproc_enabled', COALESCE(enable, 1)::text, false);
  PERFORM set_config('legacy.inproc_msg', COALESCE(msg, ''), false);
END $f$;

COMMENT ON SCHEMA sys IS '@@MARKER@@';
";
}
