-- Reportes (ReporteDA): tablas que solo leen los reportes de la web.
-- Sin llaves foraneas: el orden de carga de los archivos no importa.

-- Transaccion Puntored (recaudo de facturas, recargas) hecha por un islero en su turno. La lee el
-- reporte consolidado Puntored; ninguna libreria de este codigo la escribe.
CREATE TABLE TransaccionPuntored (
  IdTransaccionPuntored INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdIslero INT NOT NULL,
  FechaInicioTurno DATETIME NOT NULL,
  Fecha DATETIME NOT NULL,
  TipoTransaccion VARCHAR(50) NOT NULL,
  Referencia VARCHAR(100) NULL,
  Valor DECIMAL(18,3) NOT NULL DEFAULT 0,
  KEY IX_TransaccionPuntored_Fecha (IdEstacion, Fecha),
  KEY IX_TransaccionPuntored_Turno (IdEstacion, IdIslero, FechaInicioTurno)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
