using System;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace IOTData
{
    /// <summary>
    /// Acceso comun a la base de datos: la cadena de conexion "IOT" del archivo de configuracion
    /// (Web.config / App.config) o, si no esta, la variable de entorno IOT_DB.
    /// Los valores siempre van como parametros: pares nombre, valor ("@id", 5, "@placa", "ABC123").
    /// </summary>
    public static class Conexion
    {
        public static string Cadena
        {
            get
            {
                ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings["IOT"];
                if (cs != null && !string.IsNullOrEmpty(cs.ConnectionString))
                    return cs.ConnectionString;
                return Environment.GetEnvironmentVariable("IOT_DB")
                    ?? "Server=127.0.0.1;Port=3306;Database=iot;User ID=iot;Password=iot;AllowUserVariables=true";
            }
        }

        private static MySqlCommand Comando(MySqlConnection conexion, string sql, object[] parametros)
        {
            MySqlCommand comando = new MySqlCommand(sql, conexion);
            for (int i = 0; i + 1 < parametros.Length; i += 2)
                comando.Parameters.AddWithValue((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return comando;
        }

        public static DataSet TraerDataSet(string sql, params object[] parametros)
        {
            using (MySqlConnection conexion = new MySqlConnection(Cadena))
            using (MySqlDataAdapter adaptador = new MySqlDataAdapter(Comando(conexion, sql, parametros)))
            {
                DataSet ds = new DataSet();
                adaptador.Fill(ds);
                return ds;
            }
        }

        public static DataTable TraerTabla(string sql, params object[] parametros)
        {
            DataSet ds = TraerDataSet(sql, parametros);
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        /// <summary>Ejecuta y devuelve las filas afectadas.</summary>
        public static int Ejecutar(string sql, params object[] parametros)
        {
            using (MySqlConnection conexion = new MySqlConnection(Cadena))
            {
                conexion.Open();
                return Comando(conexion, sql, parametros).ExecuteNonQuery();
            }
        }

        /// <summary>Devuelve la primera columna de la primera fila (por ejemplo SELECT LAST_INSERT_ID()).</summary>
        public static object Escalar(string sql, params object[] parametros)
        {
            using (MySqlConnection conexion = new MySqlConnection(Cadena))
            {
                conexion.Open();
                return Comando(conexion, sql, parametros).ExecuteScalar();
            }
        }
    }
}
