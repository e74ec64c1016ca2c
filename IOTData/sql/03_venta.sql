-- Venta: ventas de combustible (y sus pagos, programaciones/presets, pagos con datafono, redenciones
-- de fidelizacion, consignaciones de turno) y ventas de tienda (canastilla) con sus productos.
-- Dueno: IOTData.VentaDA. Sin llaves foraneas: el orden de carga de los archivos no importa.
-- Lee tablas de 01_estacion.sql (Estacion, Posicion, Dispensador, Grado, Tanque, Producto, Islero,
-- Turno, FormaPago, CodigoProductoSistema, EstacionModuloSKY) y 02_credito.sql (AutorizacionOnLine,
-- Vehiculo, CuentaClienteEDS, MovimientoSaldoCuenta, Identificador).

-- ---------------------------------------------------------------- catalogos
-- EFEC contado, CRED credito (codigos que usa la web: Ventas.aspx).
CREATE TABLE TipoTransaccion (
  IdTipoTransaccion VARCHAR(5) NOT NULL PRIMARY KEY,
  NombreTipoTransaccion VARCHAR(50) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Estado del pago con datafono (Redeban/Credibanco) de una venta; NULL = sin operacion de datafono.
CREATE TABLE EstadoTransaccionPago (
  IdEstadoTransaccionPago VARCHAR(5) NOT NULL PRIMARY KEY,
  NombreEstadoTransaccionPago VARCHAR(50) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- combustible
-- IdVentaLocal: numero de recibo de la estacion (consecutivo por estacion).
-- NumeroPosicionLocal / NumeroGradoLocal: numeros con los que el controlador reporto la venta.
-- FechaInicioTurno: apertura del turno del islero al que pertenece la venta.
-- EsRecuperada: venta recuperada de la central (Beagle), no capturada en linea.
-- IdVentaOriginal: venta de la que se separo esta (DividirVentaRecuperada).
-- IdAutorizacionOnLine: autorizacion de credito (AutorizacionOnLine) de la venta; NULL = sin autorizacion.
CREATE TABLE Venta (
  IdVenta INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdVentaLocal INT NOT NULL,
  IdPosicion INT NOT NULL DEFAULT 0,
  NumeroPosicionLocal INT NOT NULL DEFAULT 0,
  IdGrado INT NOT NULL DEFAULT 0,
  NumeroGradoLocal INT NOT NULL DEFAULT 0,
  IdProducto INT NOT NULL DEFAULT 0,
  IdIslero INT NOT NULL DEFAULT 0,
  FechaInicioTurno DATETIME NOT NULL,
  FechaInicial DATETIME NOT NULL,
  FechaFinal DATETIME NOT NULL,
  Volumen DECIMAL(18,3) NOT NULL DEFAULT 0,
  Dinero DECIMAL(18,3) NOT NULL DEFAULT 0,
  Precio DECIMAL(18,3) NOT NULL DEFAULT 0,
  VolumenInicial DECIMAL(18,3) NOT NULL DEFAULT 0,
  VolumenFinal DECIMAL(18,3) NOT NULL DEFAULT 0,
  DineroInicial DECIMAL(18,3) NOT NULL DEFAULT 0,
  DineroFinal DECIMAL(18,3) NOT NULL DEFAULT 0,
  Descuento DECIMAL(18,3) NOT NULL DEFAULT 0,
  DineroNeto DECIMAL(18,3) NOT NULL DEFAULT 0,
  Placa VARCHAR(20) NULL,
  Kilometraje INT NOT NULL DEFAULT 0,
  IdentificadorWeb VARCHAR(100) NULL,
  NumeroAutorizacionOnLine VARCHAR(64) NULL,
  IdTipoTransaccion VARCHAR(5) NOT NULL DEFAULT 'EFEC',
  IdEstadoTransaccionPago VARCHAR(5) NULL,
  EsRecuperada TINYINT(1) NOT NULL DEFAULT 0,
  IdVentaOriginal INT NULL,
  IdAutorizacionOnLine INT NULL,
  IdProgramacionTerminal INT NOT NULL DEFAULT 0,
  NumeroTerminalLocal INT NOT NULL DEFAULT 0,
  SincronizadoEfectivoAutogas TINYINT(1) NOT NULL DEFAULT 0,
  FechaRegistro DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UK_Venta_Recibo (IdEstacion, IdVentaLocal),
  KEY IX_Venta_Fecha (IdEstacion, FechaFinal),
  KEY IX_Venta_Posicion (IdEstacion, NumeroPosicionLocal),
  KEY IX_Venta_Turno (IdEstacion, IdIslero, FechaInicioTurno),
  KEY IX_Venta_Autorizacion (IdAutorizacionOnLine)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Formas de pago de una venta de combustible (IdFormaPago de FormaPago). Anulado 1 = ya no cuenta.
CREATE TABLE PagoVenta (
  IdPagoVenta INT AUTO_INCREMENT PRIMARY KEY,
  IdVenta INT NOT NULL,
  IdFormaPago VARCHAR(10) NOT NULL,
  Valor DECIMAL(18,3) NOT NULL DEFAULT 0,
  Referencia VARCHAR(100) NULL,
  Anulado TINYINT(1) NOT NULL DEFAULT 0,
  FechaRegistro DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_PagoVenta_Venta (IdVenta)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Programacion (preset) de una venta desde la terminal o el controlador, con los datos de
-- fidelizacion del cliente. IdVenta se llena cuando llega la venta (misma estacion, terminal e
-- IdProgramacionTerminal). IdTipoSistemaFidelidad: SATE (Satelite Miles), CAMP, LEAL, PNCO.
CREATE TABLE ProgramacionVenta (
  IdProgramacionVenta INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  FechaProgramacion DATETIME NOT NULL,
  IdProgramacionTerminal INT NOT NULL DEFAULT 0,
  NumeroTerminalLocal INT NOT NULL DEFAULT 0,
  IdTipoProgramacion VARCHAR(10) NULL,
  ValorProgramado DECIMAL(18,3) NOT NULL DEFAULT 0,
  Placa VARCHAR(20) NULL,
  Kilometraje INT NOT NULL DEFAULT 0,
  IdDispensador VARCHAR(50) NULL,
  IdPosicion INT NOT NULL DEFAULT 0,
  NumeroPosicionLocal INT NOT NULL DEFAULT 0,
  IdGrado INT NOT NULL DEFAULT 0,
  NumeroGradoLocal INT NOT NULL DEFAULT 0,
  IdTipoTransaccion VARCHAR(5) NULL,
  IdentificadorWeb VARCHAR(100) NULL,
  IdIslero INT NOT NULL DEFAULT 0,
  FechaInicioTurno DATETIME NULL,
  FechaInicioTurnoCerrada DATETIME NULL,
  Precio DECIMAL(18,3) NOT NULL DEFAULT 0,
  IdAutorizacionOnLine INT NOT NULL DEFAULT 0,
  IdTipoIdentificacionFidelidad VARCHAR(10) NULL,
  IdentificacionFidelidad VARCHAR(50) NULL,
  IdTipoSistemaFidelidad VARCHAR(5) NULL,
  SincronizadoFidelidad TINYINT(1) NOT NULL DEFAULT 0,
  FechaSincronizacionFidelidad DATETIME NULL,
  PointsEarned INT NOT NULL DEFAULT 0,
  BonusPointsEarned INT NOT NULL DEFAULT 0,
  NumeroAprobacionFidelidad VARCHAR(50) NULL,
  CodigoErrorFidelidad VARCHAR(50) NULL,
  PuntosRedimidosFidelidad INT NOT NULL DEFAULT 0,
  AcumulacionCancelada TINYINT(1) NOT NULL DEFAULT 0,
  IdVenta INT NULL,
  KEY IX_ProgramacionVenta_Venta (IdVenta),
  KEY IX_ProgramacionVenta_Terminal (IdEstacion, NumeroTerminalLocal, IdProgramacionTerminal),
  KEY IX_ProgramacionVenta_Sinc (SincronizadoFidelidad, IdTipoSistemaFidelidad)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Respuesta de un datafono (IdRedBancaria REDEB o CREDB) a una venta. Aprobado 0 = rechazado.
CREATE TABLE PagoRedBancaria (
  IdPagoRedBancaria INT AUTO_INCREMENT PRIMARY KEY,
  IdVenta INT NOT NULL,
  IdEstacion INT NOT NULL,
  IdRedBancaria VARCHAR(10) NOT NULL,
  Valor DECIMAL(18,3) NOT NULL DEFAULT 0,
  CodigoRespuesta VARCHAR(10) NULL,
  CodigoAutorizacion VARCHAR(50) NULL,
  Referencia VARCHAR(50) NULL,
  Franquicia VARCHAR(50) NULL,
  UltimosDigitosTarjeta VARCHAR(10) NULL,
  Aprobado TINYINT(1) NOT NULL DEFAULT 0,
  Anulado TINYINT(1) NOT NULL DEFAULT 0,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_PagoRedBancaria_Venta (IdVenta)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Tramas recibidas de los datafonos (IdTipoDatafono REDEB ...).
CREATE TABLE LogDatafono (
  IdLogDatafono INT AUTO_INCREMENT PRIMARY KEY,
  IdTipoDatafono VARCHAR(10) NOT NULL,
  Texto TEXT NULL,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Redencion de puntos/vales de fidelizacion sobre una venta de combustible (IdVenta) o de tienda
-- (IdVentaCanastilla). Cancelada 1 = redencion reversada.
CREATE TABLE RedencionVenta (
  IdRedencionVenta INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdVenta INT NULL,
  IdVentaCanastilla INT NULL,
  IdTipoSistema VARCHAR(5) NULL,
  IdFormaPago VARCHAR(10) NULL,
  Documento VARCHAR(50) NULL,
  NumeroAutorizacionOnLine VARCHAR(64) NULL,
  Referencia VARCHAR(100) NULL,
  Puntos INT NOT NULL DEFAULT 0,
  Cancelada TINYINT(1) NOT NULL DEFAULT 0,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  FechaCancelacion DATETIME NULL,
  KEY IX_RedencionVenta_Venta (IdVenta),
  KEY IX_RedencionVenta_Canastilla (IdVentaCanastilla)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Consignacion (entrega de efectivo) de un islero durante su turno.
CREATE TABLE ConsignacionTurno (
  IdConsignacionTurno INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdIslero INT NOT NULL,
  FechaInicioTurno DATETIME NOT NULL,
  FechaConsignacion DATETIME NOT NULL,
  Valor DECIMAL(18,3) NOT NULL DEFAULT 0,
  Referencia VARCHAR(100) NULL,
  FechaRegistro DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_ConsignacionTurno_Turno (IdEstacion, IdIslero, FechaInicioTurno)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- tienda (canastilla)
CREATE TABLE CategoriaProductoCanastilla (
  IdCategoriaProductoCanastilla INT AUTO_INCREMENT PRIMARY KEY,
  IdPropietarioEDS INT NOT NULL,
  NombreCategoria VARCHAR(100) NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Producto de tienda del propietario; IdEstacion NULL = de todas sus estaciones.
CREATE TABLE ProductoCanastilla (
  IdProductoCanastilla INT AUTO_INCREMENT PRIMARY KEY,
  IdPropietarioEDS INT NOT NULL,
  IdEstacion INT NULL,
  IdCategoriaProductoCanastilla INT NOT NULL,
  CodigoBarras VARCHAR(50) NULL,
  CodigoSistema VARCHAR(50) NULL,
  NombreProducto VARCHAR(150) NOT NULL,
  DescripcionProducto VARCHAR(250) NULL,
  PrecioUnitario DECIMAL(18,3) NOT NULL DEFAULT 0,
  Impuesto DECIMAL(18,3) NOT NULL DEFAULT 0,
  ControlInventario TINYINT(1) NULL,
  Imagen VARCHAR(250) NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  KEY IX_ProductoCanastilla_Barras (CodigoBarras),
  KEY IX_ProductoCanastilla_Categoria (IdCategoriaProductoCanastilla)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Venta de tienda. Recibo: numero de la resolucion (NumeroDocumento, Prefijo, rango y vigencia se
-- guardan con la venta). Anulada 1 con FechaAnulada, Responsable y Motivo. Facturado 1 = factura
-- electronica aceptada; FacturaNueva 1 = factura emitida despues de una caida del sistema.
CREATE TABLE VentaCanastilla (
  IdVentaCanastilla INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  Recibo INT NOT NULL,
  Prefijo VARCHAR(10) NULL,
  NumeroDocumento VARCHAR(50) NULL,
  FechaInicio DATETIME NULL,
  FechaFin DATETIME NULL,
  RangoInicial INT NOT NULL DEFAULT 0,
  RangoFinal INT NOT NULL DEFAULT 0,
  Fecha DATETIME NOT NULL,
  Nit VARCHAR(30) NULL,
  Cliente VARCHAR(150) NULL,
  TelefonoCliente VARCHAR(50) NULL,
  DireccionCliente VARCHAR(150) NULL,
  Placa VARCHAR(20) NULL,
  ValorBruto DECIMAL(18,3) NOT NULL DEFAULT 0,
  Impuesto DECIMAL(18,3) NOT NULL DEFAULT 0,
  Descuento DECIMAL(18,3) NOT NULL DEFAULT 0,
  ValorNeto DECIMAL(18,3) NOT NULL DEFAULT 0,
  IdIslero INT NOT NULL DEFAULT 0,
  FechaInicioTurno DATETIME NOT NULL,
  FechaInicioTurnoCerrada DATETIME NOT NULL,
  NumeroIslaLocal INT NOT NULL DEFAULT 0,
  NumeroTerminalLocal INT NOT NULL DEFAULT 0,
  Imei VARCHAR(50) NULL,
  Facturado TINYINT(1) NOT NULL DEFAULT 0,
  FacturaNueva TINYINT(1) NOT NULL DEFAULT 0,
  Anulada TINYINT(1) NOT NULL DEFAULT 0,
  FechaAnulada DATETIME NULL,
  Responsable VARCHAR(150) NULL,
  Motivo VARCHAR(250) NULL,
  FechaRegistro DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_VentaCanastilla_Recibo (IdEstacion, Recibo),
  KEY IX_VentaCanastilla_Fecha (IdEstacion, Fecha)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE DetalleVentaCanastilla (
  IdDetalleVentaCanastilla INT AUTO_INCREMENT PRIMARY KEY,
  IdVentaCanastilla INT NOT NULL,
  IdProductoCanastilla INT NOT NULL,
  NombreProducto VARCHAR(150) NULL,
  CodigoBarras VARCHAR(50) NULL,
  CodigoSistema VARCHAR(50) NULL,
  PrecioUnitario DECIMAL(18,3) NOT NULL DEFAULT 0,
  Cantidad INT NOT NULL DEFAULT 1,
  Impuesto DECIMAL(18,3) NOT NULL DEFAULT 0,
  Total DECIMAL(18,3) NOT NULL DEFAULT 0,
  KEY IX_DetalleVentaCanastilla_Venta (IdVentaCanastilla)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE PagoVentaCanastilla (
  IdPagoVentaCanastilla INT AUTO_INCREMENT PRIMARY KEY,
  IdVentaCanastilla INT NOT NULL,
  IdFormaPago VARCHAR(10) NOT NULL,
  Valor DECIMAL(18,3) NOT NULL DEFAULT 0,
  Referencia VARCHAR(100) NULL,
  Anulado TINYINT(1) NOT NULL DEFAULT 0,
  FechaRegistro DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_PagoVentaCanastilla_Venta (IdVentaCanastilla)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ================================================================ datos de referencia
INSERT INTO TipoTransaccion (IdTipoTransaccion, NombreTipoTransaccion) VALUES
  ('EFEC', 'Efectivo'),
  ('CRED', 'Credito');

INSERT INTO EstadoTransaccionPago (IdEstadoTransaccionPago, NombreEstadoTransaccionPago) VALUES
  ('PEND', 'Pendiente de pago con datafono'),
  ('APRO', 'Pago con datafono aprobado'),
  ('RECH', 'Pago con datafono rechazado'),
  ('PANU', 'Pendiente de anulacion en datafono');
