/*
 * Runs queries against a SQLite database file produced by a CAD import: listing and deleting
 * layers, pruning large shapes and compacting the file, and reading camera markers and camera
 * points. Every public method builds its SQL and hands a callback to Exec, which opens a fresh
 * connection per call, runs the callback on a thread-pool task and reports success as a bool. The
 * callbacks fill lists captured from the calling method, so a failed query returns the rows read
 * before the failure, or an empty list. Column values go through GetValueFromName, which logs a
 * missing column and returns the default value instead of throwing.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ImportUtility.Services.Sqlite
{
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Sqlite.Types;
    using Dranetia.Serenity.Resources;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.SQLite;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Defines the <see cref="Sqlite" />.
    /// </summary>
    internal class Sqlite : ISqlite
    {
        #region Public Methods

        /// <summary>
        /// This will return a list of all layers in the dwg.
        /// If you only want to display certain layers calling this will
        /// allow you to see which layers are present.
        /// </summary>
        /// <param name="dbPath">The <see cref="string"/>.</param>
        /// <param name="tableName">The <see cref="string"/>.</param>
        /// <returns>The <see cref="Task{List{string}}"/>.</returns>
        public async Task<List<string>> GetLayers(string dbPath, string tableName)
        {
            var layers = new List<string>();
            // The table name is quoted as an identifier because SQLite cannot bind identifiers as
            // parameters. The Exec result is ignored, so a missing file or failed query returns an
            // empty list.
            await Exec(dbPath, $"SELECT DISTINCT Layer FROM {QuoteIdentifier(tableName)}", (cmd) =>
            {
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The column is read by the name at ordinal 0 so that GetValueFromName can
                        // look it up. A NULL layer is not a string, so it is logged and added as
                        // null.
                        var name = this.GetValueFromName<string>(reader.GetName(0), reader);
                        layers.Add(name);
                    }
                }
            });

            return layers;
        }

        /// <summary>
        /// Removes the listed layers from the database.
        /// </summary>
        /// <param name="dbPath">The <see cref="string"/>.</param>
        /// <param name="tableName">The <see cref="string"/>.</param>
        /// <param name="layers">The <see cref="List{string}"/>.</param>
        /// <returns>The <see cref="Task{bool}"/>.</returns>
        public async Task<bool> RemoveLayers(string dbPath, string tableName, List<string> layers)
        {
            // Builds one named placeholder per layer; for example, two layers give
            // "@layer0,@layer1", and the callback binds each value under the same index.
            var layerString = string.Join(",", layers.Select((l, i) => $"@layer{i}"));

            var result = await Exec(dbPath, $"DELETE FROM {QuoteIdentifier(tableName)} WHERE Layer IN ({layerString})", (cmd) =>
            {
                for (int i = 0; i < layers.Count; i++)
                {
                    cmd.Parameters.AddWithValue($"@layer{i}", layers[i]);
                }

                // The affected row count is not used. The method returns true whenever the
                // statement runs without throwing, even if no rows matched.
                int rows = cmd.ExecuteNonQuery();
            });

            return result;
        }

        public async Task<bool> Shrink(string dbPath)
        {
            // The statements run in this order as one command: oversized shapes are removed first,
            // then the two indexes on GDB_Items(Name) are rebuilt, and VACUUM runs last to rewrite
            // the file so freed pages go back to disk.
            var statements = new string[]
            {
                // This is a somewhat magic number. Through experimentation with some CAD files we got to a number that seemed like a reasonable
                // compromise between fidelity and file size. Keep in mind the complex data is stored elsewhere so this isn't our greatest concern
                // in prunning the DB, we really want the tables we can scalably expect to grow as part of the import process.
                "DELETE FROM Polygon WHERE LENGTH(Shape) > 10000",
                "DELETE FROM Polyline WHERE LENGTH(Shape) > 40000", // Similarly this is a somewhat magic number

                "DROP INDEX IF EXISTS Items_Name_FC_idx",
                "DROP INDEX IF EXISTS Items_Name_icufoldcase",
                "CREATE INDEX Items_Name_FC_idx ON GDB_Items(Name)",
                "CREATE INDEX Items_Name_icufoldcase ON GDB_Items(Name)",
                "VACUUM",
            };

            // The statements are joined with semicolons into one command text, which
            // System.Data.SQLite executes statement by statement.
            var subcmd = String.Join(";", statements);
            var result = await Exec(dbPath, subcmd, (cmd) =>
            {
                int rows = cmd.ExecuteNonQuery();
            });

            return result;
        }

        /// <summary>
        /// Gets the list of markers from the underlying sql database backing.
        /// </summary>
        /// <param name="dbPath">The <see cref="string"/> the dbPath.</param>
        /// <returns>The <see cref="Task{List{SerNewMarker}}"/>.</returns>
        public async Task<List<SerNewMarker>> GetMarkersFromCameraPoints(string dbPath)
        {
            var markers = new List<SerNewMarker>();
            // The CTE gathers polylines and polygons that have a camera number and share a Handle
            // with a Point, along with their spatial-index bounding boxes. The outer query groups
            // by Handle and places each marker at the centre of the combined box. X is (smallest
            // MinX + largest MaxX) / 2, so boxes spanning 0–10 and 4–20 give X = 10. Angle and the
            // camera fields take the maximum per handle.
            var sql =
                @"with all_polys as (
                select line.OBJECTID as ObjectId, line.VxCameraNumber as VxCameraNumber, line.VxCameraType as VxCameraType,
                shp.minx as MinX, shp.MaxX as Maxx, shp.miny as MinY, shp.maxy as MaxY, Angle, line.Handle as Handle
                from Polyline line join st_spindex__Polyline_Shape as shp on line.OBJECTID = shp.PKID
                join Point point on point.Handle = line.Handle
                where line.VxCameraNumber is not null and line.VxCameraNumber <> ''
                union
                select gon.OBJECTID, gon.VxCameraNumber, gon.VxCameraType, shp.minx as MinX, shp.MaxX as Maxx, shp.miny as MinY, shp.maxy as MaxY,
                Angle, point.Handle
                from Polygon gon join st_spindex__Polygon_Shape as shp on gon.OBJECTID = shp.PKID
                join Point point on point.Handle = gon.Handle
                where gon.VxCameraNumber is not null and gon.VxCameraNumber <> ''
                order by Handle
                )
                select p.Handle,
                (((select min(MinX) from all_polys as p2 where p.Handle = p2.Handle) + (select max(MaxX) from all_polys as p2 where p.Handle = p2.Handle)) / 2) as X,
                (((select min(MinY) from all_polys as p2 where p.Handle = p2.Handle) + (select max(MaxY) from all_polys as p2 where p.Handle = p2.Handle)) / 2) as Y,
                max(Angle) as Angle,
                max(VxCameraNumber) as VxCameraNumber,
                max(VxCameraType) as VxCameraType
                from all_polys as p
                group by Handle";
            var result = await Exec(dbPath, sql, (cmd) =>
            {
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        try
                        {
                            // Columns are read by position in select order: Handle, X, Y, Angle,
                            // then VxCameraNumber.
                            var handle = this.GetValueFromName<string>(reader.GetName(0), reader);
                            // Convert.ToSingle throws on a NULL value. The catch below then logs
                            // the error and skips that row instead of aborting the whole read.
                            var x = this.GetValueFromName<float>(reader.GetName(1), reader, Convert.ToSingle);
                            var y = this.GetValueFromName<float>(reader.GetName(2), reader, Convert.ToSingle);
                            var angle = this.GetValueFromName<float>(reader.GetName(3), reader, Convert.ToSingle);
                            var vxCameraNumber = this.GetValueFromName<int>(reader.GetName(4), reader, Convert.ToInt32);
                            markers.Add(new SerNewMarker(x, y, angle, handle, vxCameraNumber));
                        }
                        catch (Exception e)
                        {
                            Log.WarnException("Could not create marker from database.", e);
                        }
                    }
                }
            });

            return markers;
        }

        /// <summary>
        /// Gets the list of camera points in the database.
        /// </summary>
        /// <param name="dbPath">The <see cref="string"/>.</param>
        /// <param name="layerNames">Layers to filter by</param>
        /// <returns>The <see cref="Task{List{FeatureData}}"/>.</returns>
        public async Task<List<FeatureData>> GetCamerasWithCameraNumbers(string dbPath, params string[] layerNames)
        {
            var layers = new List<FeatureData>();

            // Rows with a NULL camera number fail the <> '' comparison in SQL, so they are
            // excluded along with empty ones.
            var sql = "SELECT VxCameraNumber, Layer, RefName";
            sql += " FROM Point";
            sql += " WHERE VxCameraNumber <> ''";

            // Layer filtering is optional. With no layer names, every point with a camera number
            // is returned; otherwise placeholders @layer0 to @layerN-1 are appended here and bound
            // in the callback.
            if (layerNames.Length > 0)
            {
                var joined = string.Join(",", layerNames.Select((l, i) => $"@layer{i}"));
                sql += $" AND Layer IN ({joined})";
            }

            await Exec(dbPath, sql, (cmd) =>
            {
                for (int i = 0; i < layerNames.Length; i++)
                {
                    cmd.Parameters.AddWithValue($"@layer{i}", layerNames[i]);
                }

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Text or 64-bit camera numbers are parsed. A value that is not a number
                        // yields 0.
                        var cameraNumber = this.GetValueFromName<int>(reader.GetName(0), reader, v => { int n; return int.TryParse(Convert.ToString(v), out n) ? n : 0; });
                        FeatureData data = new FeatureData()
                        {
                            CameraNumber = cameraNumber,
                            LayerName = this.GetValueFromName<string>(reader.GetName(1), reader),
                            BlockName = this.GetValueFromName<string>(reader.GetName(2), reader),
                        };

                        layers.Add(data);
                    }
                }
            });

            return layers;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Wraps the name in double quotes and doubles any embedded quote, so my"table becomes
        /// "my""table". A null name is treated as empty.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Looks the column up by name and passes its raw value, DBNull included, to the
        /// conversion. Only a missing-column IndexOutOfRangeException is caught, logged and mapped
        /// to default(T); conversion exceptions reach the caller.
        /// </summary>
        private T GetValueFromName<T>(string columnHeader, DbDataReader reader, Func<object, T> conversion)
        {
            T toReturn = default(T);

            try
            {
                int ordinal = reader.GetOrdinal(columnHeader);
                var value = reader.GetValue(ordinal);
                toReturn = conversion(value);
            }
            catch (IndexOutOfRangeException e)
            {
                Log.WarnException(e);
            }

            return toReturn;
        }

        /// <summary>
        /// Accepts the value only when its runtime type already is T, with no conversion. For
        /// example, an INTEGER column comes back as Int64, so reading it as int fails the type
        /// test, is logged and yields default. Strings are trimmed.
        /// </summary>
        private T GetValueFromName<T>(string columnHeader, DbDataReader reader)
        {
            T toReturn = default(T);

            try
            {
                int ordinal = reader.GetOrdinal(columnHeader);
                var value = reader.GetValue(ordinal);

                if (value is T)
                {
                    toReturn = (T)value;

                    if (toReturn is string)
                    {
                        toReturn = (T)(((object)toReturn as string).Trim() as object);
                    }
                }
                else
                {
                    Log.Error($"Could not convert {value} to type {typeof(T).Name}");
                }
            }
            catch (IndexOutOfRangeException e)
            {
                Log.WarnException(e);
            }

            return toReturn;
        }

        /// <summary>
        /// Returns false without opening a connection when the file does not exist, because
        /// SQLiteConnection.Open would otherwise create a new empty database at that path.
        /// </summary>
        private async Task<bool> Exec(string dbPath, string sql, Action<SQLiteCommand> action)
        {
            var success = false;

            if (File.Exists(dbPath))
            {
                try
                {
                    using (var connection = new SQLiteConnection(String.Format("Data Source={0};", dbPath)))
                    {
                        connection.Open();
                        using (var cmd = new SQLiteCommand(sql, connection))
                        {
                            // Only the callback runs on the thread pool; the connection is opened
                            // on the caller's thread. success is set only after the callback
                            // returns, and any exception the callback throws is logged at info
                            // level and becomes a false result.
                            await Task.Run(() =>
                            {
                                try
                                {
                                    action(cmd);
                                    success = true;
                                }
                                catch (Exception e)
                                {
                                    Log.InfoException("Threw while executing sqlite query.", e);
                                }
                            });
                        }

                        connection.Close();
                    }
                }
                catch (Exception e)
                {
                    Log.InfoException("Threw while attempting to execute a sqlite query", e);
                }
            }

            return success;
        }
        #endregion
    }
}
