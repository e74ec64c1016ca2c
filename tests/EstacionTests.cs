/*
 * Checks EstacionBL rules that the station jobs rely on: scheduled prices, parameters, cuts and
 * grade prices. Each test works on its own data: CrearEstacion makes a fresh station under owner
 * 1, and the parameter test uses a random id. Rows that EstacionBL has no insert method for are
 * seeded with raw SQL through Conexion. The tests then call EstacionBL and assert on what it reads
 * back.
 */
using System;
using System.Linq;
using Entidades;
using IOTControl;
using IOTData;
using Xunit;

namespace IOT.Tests
{
    /// <summary>
    /// Reglas de EstacionBL sobre las que corren los trabajos de la estacion (precios programados,
    /// parametros, cortes, precio de los grados). Cada prueba crea su propia estacion o parametro.
    /// </summary>
    public class EstacionTests
    {
        /// <summary>
        /// The eight-character suffix keeps station names unique; the batch returns the new
        /// IdEstacion through LAST_INSERT_ID().
        /// </summary>
        private static int CrearEstacion()
        {
            object vlId = Conexion.Escalar("INSERT INTO Estacion (NombreEstacion, Activo, IdPropietarioEDS) VALUES (@nombre, 1, 1); SELECT LAST_INSERT_ID();",
                "@nombre", "EDS prueba " + Guid.NewGuid().ToString("N").Substring(0, 8));
            return Convert.ToInt32(vlId);
        }

        [Fact]
        public void ActualizarPreciosProgramados_AplicaSoloLosQueYaLlegaron()
        {
            int vlIdEstacion = CrearEstacion();
            EstacionBL vlEstacionBL = new EstacionBL();
            // Current CORR price at level 1 is 10000, which the past schedule should overwrite.
            vlEstacionBL.insertarPrecioProducto(new PrecioProducto { idEstacion = vlIdEstacion, idFamiliaProducto = "CORR", idNivelPrecio = 1, precio = 10000 });
            // The two schedules sit one hour either side of this UTC-5 clock: CORR at 11000
            // already due, EXTR at 13000 not yet due.
            DateTime vlAhora = DateTime.UtcNow.AddHours(-5);
            Conexion.Ejecutar("INSERT INTO PrecioProductoProgramado (IdEstacion, IdFamiliaProducto, IdNivelPrecio, Precio, FechaProgramacion) "
                + "VALUES (@e, 'CORR', 1, 11000, @pasado), (@e, 'EXTR', 1, 13000, @futuro)",
                "@e", vlIdEstacion, "@pasado", vlAhora.AddHours(-1), "@futuro", vlAhora.AddHours(1));

            Assert.True(vlEstacionBL.actualizarPreciosProductoProgramados("QA"));

            var vlPrecios = vlEstacionBL.traerPreciosProducto(vlIdEstacion);
            // A single row with CORR at 11000 means the due price replaced the old one in place,
            // and the future EXTR price was not added.
            Assert.Single(vlPrecios);
            Assert.Equal("CORR", vlPrecios[0].idFamiliaProducto);
            Assert.Equal(11000m, vlPrecios[0].precio);
        }

        [Fact]
        public void Parametro_ActualizarYTraer()
        {
            string vlId = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // The 2000-01-01 date gives a stale starting point, so a refreshed FechaActualizacion
            // is detectable.
            Conexion.Ejecutar("INSERT INTO Parametro (IdParametro, Ambiente, Parametro, Valor, FechaActualizacion) VALUES (@id, 'QA', 'Prueba', '', '2000-01-01')", "@id", vlId);
            EstacionBL vlEstacionBL = new EstacionBL();

            Assert.True(vlEstacionBL.actualizarParametro(vlId, "token-1", "QA"));

            Parametro vlParametro = vlEstacionBL.traerParametro(vlId, "QA");
            Assert.Equal("token-1", vlParametro.Valor);
            Assert.Equal("Prueba", vlParametro.Nombre);
            // La fecha queda en hora Colombia (UTC-5), el reloj con el que VentaBL mide la vigencia del token.
            Assert.True(Math.Abs((vlParametro.FechaActualizacion - DateTime.UtcNow.AddHours(-5)).TotalMinutes) < 5);
            // Another environment yields an object with a null IdParametro, not a null reference.
            Assert.Null(vlEstacionBL.traerParametro(vlId, "PROD").IdParametro);
        }

        [Fact]
        public void Corte_InsertarTraerYCerrar()
        {
            int vlIdEstacion = CrearEstacion();
            EstacionBL vlEstacionBL = new EstacionBL();
            // A new station has no cuts yet, so the list is empty.
            Assert.Empty(vlEstacionBL.traerUltimoCorteByEstacion(vlIdEstacion));

            // Two cuts eight hours apart; the per-station numbering should make the later one
            // IdCorteLocal 2.
            Assert.True(vlEstacionBL.insertarCorteByEstacion(new Cortes { IdEstacion = vlIdEstacion, FechaApertura = DateTime.Now.AddHours(-8), IdCorteProgramado = 0 }));
            Assert.True(vlEstacionBL.insertarCorteByEstacion(new Cortes { IdEstacion = vlIdEstacion, FechaApertura = DateTime.Now, IdCorteProgramado = 0 }));

            Cortes vlCorte = vlEstacionBL.traerUltimoCorteByEstacion(vlIdEstacion).Single();
            Assert.Equal(2, vlCorte.IdCorteLocal);
            Assert.Null(vlCorte.FechaCierre);
            // The station's NumCorte follows the last cut number, here 2.
            Assert.Equal(2, vlEstacionBL.traerEstacion(vlIdEstacion).NumCorte);

            // Closing works by IdCorte and fills FechaCierre on that cut.
            Assert.True(vlEstacionBL.actualizarCorteByEstacion(vlIdEstacion, vlCorte.IdCorte));
            Assert.NotNull(vlEstacionBL.traerUltimoCorteByEstacion(vlIdEstacion).Single().FechaCierre);
        }

        [Fact]
        public void Grados_PrecioSegunFamiliaDelTanqueYNivelDelGrado()
        {
            int vlIdEstacion = CrearEstacion();
            string vlIdDispensador = "P" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // One batch creates the island, the dispenser (taking the island id from
            // LAST_INSERT_ID()) and a two-grade position, and returns the position id for the
            // grade inserts.
            int vlIdPosicion = Convert.ToInt32(Conexion.Escalar("INSERT INTO Isla (IdEstacion, NumeroIslaLocal) VALUES (@e, 1);"
                + "INSERT INTO Dispensador (IdDispensador, IdEstacion, IdIsla, NumeroDispensadorLocal) VALUES (@d, @e, LAST_INSERT_ID(), 1);"
                + "INSERT INTO Posicion (IdDispensador, NumeroPosicionLocal, NumeroGrados) VALUES (@d, 1, 2); SELECT LAST_INSERT_ID();",
                "@e", vlIdEstacion, "@d", vlIdDispensador));
            // Tanque de Gasolina Extra (producto 2, familia EXTR); grado 1 en nivel 2, grado 2 en nivel 1 (sin precio).
            Conexion.Ejecutar("INSERT INTO Tanque (IdEstacion, NumeroTanqueLocal, IdProducto) VALUES (@e, 1, 2);"
                + "INSERT INTO Grado (IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio) VALUES (@p, 1, LAST_INSERT_ID(), 2), (@p, 2, LAST_INSERT_ID(), 1);",
                "@e", vlIdEstacion, "@p", vlIdPosicion);
            EstacionBL vlEstacionBL = new EstacionBL();
            // Only EXTR at level 2 gets a price, so grade 1 (level 2) is expected at 14500 and
            // grade 2 (level 1) finds no match and comes back as 0.
            vlEstacionBL.insertarPrecioProducto(new PrecioProducto { idEstacion = vlIdEstacion, idFamiliaProducto = "EXTR", idNivelPrecio = 2, precio = 14500 });

            var vlGrados = vlEstacionBL.traerGrados(vlIdEstacion);

            Assert.Equal(2, vlGrados.Count);
            Assert.Equal(14500m, vlGrados.Single(g => g.numeroGradoLocal == 1).precio);
            Assert.Equal(0m, vlGrados.Single(g => g.numeroGradoLocal == 2).precio);
            // familiaProducto holds the family name, not the EXTR code.
            Assert.Equal("Gasolina Extra", vlGrados[0].familiaProducto);
        }
    }
}
