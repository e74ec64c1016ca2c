-- Precios, cortes programados e inventario de combustible desde la web (W29-W31): lo que esas
-- paginas guardan ademas de 01_estacion.sql (PrecioProducto, PrecioProductoProgramado, HoraFeliz,
-- CorteProgramado, AlturaTanque). Lo leen TanqueDA, HoraFelizDA, PrecioProductoProgramadoDA,
-- NivelPrecioDA y CortesProgramadosDA.

-- Movimientos manuales de combustible de un tanque (InsertarMovimientoTanque). Visible = 0: tipos
-- que registra el sistema y no se ofrecen en la pagina.
CREATE TABLE TipoMovimientoTanque (
  IdTipoMovimientoTanque INT NOT NULL PRIMARY KEY,
  TipoMovimientoTanque VARCHAR(100) NOT NULL,
  Visible TINYINT(1) NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE MovimientoTanque (
  IdMovimientoTanque INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdTanque INT NOT NULL,
  IdTipoMovimientoTanque INT NOT NULL,
  IdUsuario INT NOT NULL DEFAULT 0,
  TipoUsuario VARCHAR(20) NOT NULL,
  Volumen DECIMAL(18,3) NOT NULL,
  Comentario VARCHAR(500) NULL,
  FechaMovimiento DATETIME NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Tabla de aforo del tanque: volumen para cada altura. Un cargue nuevo reemplaza la tabla del tanque.
CREATE TABLE TablaAforo (
  IdTablaAforo INT AUTO_INCREMENT PRIMARY KEY,
  IdTanque INT NOT NULL,
  Altura DECIMAL(18,3) NOT NULL,
  Volumen DECIMAL(18,3) NOT NULL,
  FechaIngreso DATETIME NOT NULL,
  KEY IX_TablaAforo (IdTanque, Altura)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

INSERT INTO TipoMovimientoTanque (IdTipoMovimientoTanque, TipoMovimientoTanque, Visible) VALUES
  (1, 'Calibracion (retorno al tanque)', 1),
  (2, 'Traslado a otro tanque', 1),
  (3, 'Ajuste de inventario', 1),
  (4, 'Descargue Veeder-Root', 0);
