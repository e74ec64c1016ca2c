-- Estacion: datos maestros de la estacion (propietario, islas, dispensadores, posiciones, grados,
-- tanques, productos y precios, isleros, turnos, terminales, formas de pago, sistemas externos,
-- modulos, parametros, cortes, Veeder-Root, resoluciones, datafonos y Mercado Pago).
-- Lo lee IOTData.EstacionDA (y ProductoDA, TurnoDA, DispensadorDA).
-- Sin llaves foraneas: el orden de carga de los archivos no importa.

-- ---------------------------------------------------------------- propietarios y estaciones
CREATE TABLE PropietarioEDS (
  IdPropietarioEDS INT AUTO_INCREMENT PRIMARY KEY,
  NombrePropietario VARCHAR(150) NOT NULL,
  Nit VARCHAR(30) NULL,
  Direccion VARCHAR(150) NULL,
  Telefono VARCHAR(30) NULL,
  Email VARCHAR(100) NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Red de propietarios: IdPropietarioEDS acepta los identificadores de credito de IdPropietarioEDSRed.
CREATE TABLE PropietarioEDSRed (
  IdPropietarioEDS INT NOT NULL,
  IdPropietarioEDSRed INT NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  PRIMARY KEY (IdPropietarioEDS, IdPropietarioEDSRed)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Bandera (
  IdBandera INT AUTO_INCREMENT PRIMARY KEY,
  NombreBandera VARCHAR(100) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- IdTipoSistema1-3 / CodigoEDSSistema1-3: sistemas de credito externos (TipoSistema) y el codigo de la
-- estacion en cada uno. IdControladorEDS: MAC del controlador (Beagle) de la estacion.
CREATE TABLE Estacion (
  IdEstacion INT AUTO_INCREMENT PRIMARY KEY,
  NombreEstacion VARCHAR(150) NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  IdPropietarioEDS INT NOT NULL,
  IdBandera INT NULL,
  CodigoRedeban VARCHAR(30) NULL,
  Direccion VARCHAR(150) NULL,
  Telefono VARCHAR(30) NULL,
  Nit VARCHAR(30) NULL,
  IdTipoSistema1 VARCHAR(5) NULL,
  IdTipoSistema2 VARCHAR(5) NULL,
  IdTipoSistema3 VARCHAR(5) NULL,
  CodigoEDSSistema1 INT NULL,
  CodigoEDSSistema2 INT NULL,
  CodigoEDSSistema3 INT NULL,
  MQTTURL VARCHAR(200) NULL,
  MQTTUser VARCHAR(100) NULL,
  MQTTPass VARCHAR(100) NULL,
  MQTTSSL TINYINT(1) NOT NULL DEFAULT 0,
  CalificacionDian VARCHAR(50) NULL,
  IdControladorEDS VARCHAR(50) NULL,
  PCC VARCHAR(50) NULL,
  HorasCorte VARCHAR(200) NULL,
  CerrarTurnoEnCorte TINYINT(1) NOT NULL DEFAULT 0,
  EncabezadoRecibo TEXT NULL,
  PieDePaginaRecibo TEXT NULL,
  ResolucionComun TINYINT(1) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- sistemas externos y modulos
CREATE TABLE TipoSistema (
  IdTipoSistema VARCHAR(5) NOT NULL PRIMARY KEY,
  TipoSistema VARCHAR(100) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Codigo de un producto SKY en un sistema externo.
CREATE TABLE CodigoProductoSistema (
  IdCodigoProductoSistema INT AUTO_INCREMENT PRIMARY KEY,
  IdProducto INT NOT NULL,
  IdTipoSistema VARCHAR(5) NOT NULL,
  CodigoProductoSistema INT NOT NULL,
  UNIQUE KEY UK_CodigoProductoSistema (IdProducto, IdTipoSistema)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE ModuloSKY (
  IdModuloSKY VARCHAR(5) NOT NULL PRIMARY KEY,
  ModuloSKY VARCHAR(100) NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Modulos habilitados por estacion. ParametrosConfig: pares "clave::valor;;clave::valor".
CREATE TABLE EstacionModuloSKY (
  IdEstacion INT NOT NULL,
  IdModuloSKY VARCHAR(5) NOT NULL,
  ParametrosConfig TEXT NULL,
  Precio DECIMAL(18,3) NOT NULL DEFAULT 0,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  FechaInicioOperacion DATETIME NULL,
  FechaRenovacionContrato DATETIME NULL,
  FechaVencimientoLicencia DATETIME NULL,
  FechaModificacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (IdEstacion, IdModuloSKY)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Parametros generales por ambiente (p. ej. PCTOKEN/QA: token de Puntos Colombia).
CREATE TABLE Parametro (
  IdParametro VARCHAR(20) NOT NULL,
  Ambiente VARCHAR(10) NOT NULL,
  Parametro VARCHAR(100) NOT NULL,
  Valor TEXT NULL,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (IdParametro, Ambiente)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- productos y precios
CREATE TABLE FamiliaProducto (
  IdFamiliaProducto VARCHAR(5) NOT NULL PRIMARY KEY,
  FamiliaProducto VARCHAR(100) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Producto (
  IdProducto INT AUTO_INCREMENT PRIMARY KEY,
  NombreProducto VARCHAR(100) NOT NULL,
  IdFamiliaProducto VARCHAR(5) NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- NivelPrecio: numero del nivel (1, 2, 3...); el codigo lo lee como entero.
CREATE TABLE NivelPrecio (
  IdNivelPrecio INT AUTO_INCREMENT PRIMARY KEY,
  NivelPrecio INT NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Precio vigente por estacion, familia de producto y nivel.
CREATE TABLE PrecioProducto (
  IdPrecioProducto INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdFamiliaProducto VARCHAR(5) NOT NULL,
  IdNivelPrecio INT NOT NULL,
  Precio DECIMAL(18,3) NOT NULL,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UK_PrecioProducto (IdEstacion, IdFamiliaProducto, IdNivelPrecio)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Cambio de precio programado: se aplica a PrecioProducto cuando llega FechaProgramacion (hora Colombia).
CREATE TABLE PrecioProductoProgramado (
  IdPrecioProgramado INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdFamiliaProducto VARCHAR(5) NOT NULL,
  IdNivelPrecio INT NOT NULL,
  Precio DECIMAL(18,3) NOT NULL,
  FechaProgramacion DATETIME NOT NULL,
  IdUsuario INT NULL,
  Aplicado TINYINT(1) NOT NULL DEFAULT 0,
  FechaAplicacion DATETIME NULL,
  FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Ventanas de precio especial (hora feliz) de un PrecioProducto.
CREATE TABLE HoraFeliz (
  IdHoraFeliz INT AUTO_INCREMENT PRIMARY KEY,
  IdPrecioProducto INT NOT NULL,
  Domingo TINYINT(1) NOT NULL DEFAULT 0,
  Lunes TINYINT(1) NOT NULL DEFAULT 0,
  Martes TINYINT(1) NOT NULL DEFAULT 0,
  Miercoles TINYINT(1) NOT NULL DEFAULT 0,
  Jueves TINYINT(1) NOT NULL DEFAULT 0,
  Viernes TINYINT(1) NOT NULL DEFAULT 0,
  Sabado TINYINT(1) NOT NULL DEFAULT 0,
  HoraInicial TIME NOT NULL,
  HoraFinal TIME NOT NULL,
  Precio DECIMAL(18,3) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- equipos de la estacion
CREATE TABLE Isla (
  IdIsla INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  NumeroIslaLocal INT NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- IdDispensador: serial del dispensador (texto).
CREATE TABLE Dispensador (
  IdDispensador VARCHAR(50) NOT NULL PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdIsla INT NOT NULL,
  NumeroDispensadorLocal INT NOT NULL,
  Marca VARCHAR(50) NULL,
  Modelo VARCHAR(50) NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  IpLocal VARCHAR(50) NULL,
  DigitosDinero INT NOT NULL DEFAULT 6,
  PPUx10 TINYINT(1) NOT NULL DEFAULT 0,
  ProximoServicio DECIMAL(18,3) NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE EstadoPosicion (
  IdEstadoPosicion INT NOT NULL PRIMARY KEY,
  EstadoPosicion VARCHAR(50) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Posicion (
  IdPosicion INT AUTO_INCREMENT PRIMARY KEY,
  IdDispensador VARCHAR(50) NOT NULL,
  NumeroPosicionLocal INT NOT NULL,
  NumeroGrados INT NOT NULL DEFAULT 1,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  NoIbutton INT NOT NULL DEFAULT 0,
  NoImpresora INT NOT NULL DEFAULT 0,
  NoTag INT NOT NULL DEFAULT 0,
  NoBanda INT NOT NULL DEFAULT 0,
  Multiplo15Posicion INT NOT NULL DEFAULT 0,
  IdEstadoPosicion INT NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Tanque (
  IdTanque INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  NumeroTanqueLocal INT NOT NULL,
  IdProducto INT NOT NULL,
  VolumenTanque DECIMAL(18,3) NOT NULL DEFAULT 0,
  AlturaTanque DECIMAL(18,3) NOT NULL DEFAULT 0,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  NumeroTanqueVeederRoot INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Grado (manguera): su producto es el del tanque; su precio el de PrecioProducto (familia + nivel).
CREATE TABLE Grado (
  IdGrado INT AUTO_INCREMENT PRIMARY KEY,
  IdPosicion INT NOT NULL,
  NumeroGradoLocal INT NOT NULL,
  IdTanque INT NOT NULL,
  IdNivelPrecio INT NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Terminal (POS de mano); se identifica por su IMEI.
CREATE TABLE Terminal (
  Imei VARCHAR(50) NOT NULL PRIMARY KEY,
  IdEstacion INT NOT NULL,
  NumeroTerminalLocal INT NOT NULL,
  Tipo VARCHAR(20) NULL,
  Imprimir TINYINT(1) NOT NULL DEFAULT 1,
  LectorTerminal TINYINT(1) NOT NULL DEFAULT 0,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  IdResolucion INT NULL,
  FechaUltimaActualizacionCreditos DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Datafono (
  IdDatafono VARCHAR(50) NOT NULL PRIMARY KEY,
  IdCorto VARCHAR(20) NULL,
  IdEstacion INT NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE UsuarioCredibanco (
  IdUsuarioCredibanco INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  Usuario VARCHAR(100) NOT NULL,
  Clave VARCHAR(100) NOT NULL,
  CodigoUnico VARCHAR(50) NULL,
  Comercio VARCHAR(100) NULL,
  Correo VARCHAR(100) NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- personas y turnos
CREATE TABLE Islero (
  IdIslero INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  Cedula VARCHAR(30) NOT NULL,
  Nombres VARCHAR(100) NOT NULL,
  Apellidos VARCHAR(100) NULL,
  Clave VARCHAR(100) NULL,
  Direccion VARCHAR(150) NULL,
  Telefono VARCHAR(30) NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  EsAdmin TINYINT(1) NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Turno de un islero en una isla; FechaCierre NULL = turno abierto.
CREATE TABLE Turno (
  IdTurno INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdTurnoLocal INT NOT NULL,
  IdIsla INT NULL,
  IdIslero INT NOT NULL,
  FechaApertura DATETIME NOT NULL,
  FechaCierre DATETIME NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE FormaPago (
  IdFormaPago VARCHAR(10) NOT NULL PRIMARY KEY,
  FormaPago VARCHAR(100) NOT NULL,
  VisiblePOS TINYINT(1) NOT NULL DEFAULT 0,
  Activo TINYINT(1) NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- cortes
-- Dia: 0 = domingo ... 6 = sabado.
CREATE TABLE CorteProgramado (
  IdCorteProgramado INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  Dia INT NOT NULL,
  Hora TIME NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  Sincronizado INT NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Corte de la estacion; FechaCierre NULL = corte abierto.
CREATE TABLE Corte (
  IdCorte INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdCorteLocal INT NOT NULL,
  IdCorteProgramado INT NOT NULL DEFAULT 0,
  FechaApertura DATETIME NOT NULL,
  FechaCierre DATETIME NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- tanques: medidas
-- IdVeederRoot: MAC del equipo SKY conectado a la consola Veeder-Root de la estacion.
CREATE TABLE VeederRoot (
  IdVeederRoot VARCHAR(50) NOT NULL PRIMARY KEY,
  IdEstacion INT NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  MinutosEntreLecturas INT NOT NULL DEFAULT 60,
  FechaUltimaSolicitud DATETIME NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Solicitudes de lectura enviadas (DispensadorBL.enviarSolicitudMedidasVeederRoot).
CREATE TABLE SolicitudVeederRoot (
  IdSolicitudVeederRoot INT AUTO_INCREMENT PRIMARY KEY,
  IdVeederRoot VARCHAR(50) NOT NULL,
  IdEstacion INT NOT NULL,
  ClientId VARCHAR(100) NULL,
  FechaSolicitud DATETIME NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Medida de un tanque; TipoUsuario USUARIO (manual) o VEEDERROOT.
CREATE TABLE AlturaTanque (
  IdAlturaTanque INT AUTO_INCREMENT PRIMARY KEY,
  IdTanque INT NOT NULL,
  FechaMedicion DATETIME NOT NULL,
  Altura DECIMAL(18,3) NOT NULL,
  AlturaAgua DECIMAL(18,3) NOT NULL DEFAULT 0,
  Volumen DECIMAL(18,3) NULL,
  Temperatura DECIMAL(18,3) NULL,
  IdUsuario INT NOT NULL DEFAULT 0,
  TipoUsuario VARCHAR(20) NOT NULL,
  FechaRegistro DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE DescargueTanque (
  IdDescargueTanque INT AUTO_INCREMENT PRIMARY KEY,
  IdTanque INT NOT NULL,
  FechaInicial DATETIME NOT NULL,
  FechaFinal DATETIME NOT NULL,
  VolumenInicial DECIMAL(18,3) NOT NULL,
  VolumenFinal DECIMAL(18,3) NOT NULL,
  AlturaInicial DECIMAL(18,3) NOT NULL DEFAULT 0,
  AlturaFinal DECIMAL(18,3) NOT NULL DEFAULT 0,
  FechaRegistro DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- facturacion
-- TipoResolucion: 'Combustible' o 'Canasta'; TipoFactura: 'Facturacion POS', 'Facturacion Electronica', 'Facturacion Contingencia'.
CREATE TABLE ResolucionFacturacion (
  IdResolucionFacturacion INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  NumeroDocumento VARCHAR(50) NOT NULL,
  Prefijo VARCHAR(10) NULL,
  FechaInicio DATETIME NOT NULL,
  FechaFin DATETIME NOT NULL,
  RangoInicial INT NOT NULL,
  RangoFinal INT NOT NULL,
  Activa TINYINT(1) NOT NULL DEFAULT 1,
  DiasAlerta INT NOT NULL DEFAULT 0,
  FacturasAlerta INT NOT NULL DEFAULT 0,
  ClaveTecnica VARCHAR(200) NULL,
  TipoResolucion VARCHAR(20) NOT NULL DEFAULT 'Combustible',
  TipoFactura VARCHAR(30) NOT NULL DEFAULT 'Facturacion POS',
  IdUsuario INT NULL,
  FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- Mercado Pago (QR)
CREATE TABLE VentaMercadoPago (
  IdVentaMercadoPago INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdVenta DECIMAL(18,0) NOT NULL,
  IdVentaLocal INT NOT NULL,
  Volumen DECIMAL(18,3) NOT NULL,
  Dinero DECIMAL(18,3) NOT NULL,
  IdDispensador VARCHAR(50) NULL,
  NumeroPosicionLocal INT NOT NULL,
  ExternalId VARCHAR(100) NULL,
  Nombre VARCHAR(100) NULL,
  Impuesto INT NOT NULL DEFAULT 0,
  Sincronizada TINYINT(1) NOT NULL DEFAULT 0,
  Respuesta TEXT NULL,
  FechaRegistro DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Orden QR; Sincronizada 0 = aun no pagada/leida.
CREATE TABLE OrdenMercadoPago (
  IdOrden INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdTurno INT NULL,
  IdPosicion INT NOT NULL,
  IdVenta DECIMAL(18,0) NOT NULL DEFAULT 0,
  IdVentaLocal VARCHAR(30) NULL,
  Fecha DATETIME NOT NULL,
  ExternalReference VARCHAR(100) NULL,
  Valor DECIMAL(18,3) NOT NULL,
  Sincronizada TINYINT(1) NOT NULL DEFAULT 0,
  OrdenGenerada TINYINT(1) NOT NULL DEFAULT 0,
  Id VARCHAR(100) NULL,
  OrderStatus VARCHAR(50) NULL,
  Identificador VARCHAR(100) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE OperacionMercadoPago (
  IdOperacionMercadoPago INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  IdOrden INT NULL,
  Operacion VARCHAR(50) NULL,
  Respuesta TEXT NULL,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ================================================================ datos de referencia
INSERT INTO PropietarioEDS (IdPropietarioEDS, NombrePropietario, Nit, Activo) VALUES
  (1, 'Propietario Principal', '900000001', 1);

INSERT INTO Bandera (IdBandera, NombreBandera) VALUES (1, 'Independiente');

-- IdTipoSistema1 = SKY: credito de flota local (CreditoBL.AutorizacionOnLine).
-- MQTTURL: el broker de este equipo (mosquitto, ./run.sh start), donde atiende stubs/DispositivoEstacion.
INSERT INTO Estacion (IdEstacion, NombreEstacion, Activo, IdPropietarioEDS, IdBandera, Direccion, Telefono, Nit,
  IdTipoSistema1, CerrarTurnoEnCorte, MQTTURL, MQTTUser, MQTTPass, MQTTSSL, ResolucionComun) VALUES
  (1, 'EDS Principal', 1, 1, 1, 'Calle 1 # 1-01', '6010000000', '900000001', 'SKY', 0, 'tcp://127.0.0.1:1883', '', '', 0, 1);

INSERT INTO TipoSistema (IdTipoSistema, TipoSistema) VALUES
  ('SKY', 'SKY local'),
  ('MAOL', 'MasterOnline'),
  ('AGAS', 'Autogas'),
  ('SATE', 'Satelite (Terpel)'),
  ('TEXA', 'Texaco'),
  ('PNCO', 'Puntos Colombia'),
  ('CAMP', 'Campeon'),
  ('LEAL', 'Leal');

INSERT INTO ModuloSKY (IdModuloSKY, ModuloSKY) VALUES
  ('CANAS', 'Canastilla'),
  ('FLOTL', 'Flota local'),
  ('INVCO', 'Inventario de combustible'),
  ('RFULL', 'Reportes completos y cortes'),
  ('PCPRO', 'Precio programado en fecha especifica'),
  ('FLTEX', 'Flota Texaco'),
  ('FIDCA', 'Fidelizacion Campeon'),
  ('FIDTE', 'Fidelizacion Terpel (Satelite Miles)'),
  ('FIDLE', 'Fidelizacion Leal'),
  ('IDENT', 'Identificadores'),
  ('PNCOL', 'Puntos Colombia'),
  ('VEEDE', 'Veeder-Root');

INSERT INTO Parametro (IdParametro, Ambiente, Parametro, Valor, FechaActualizacion) VALUES
  ('PCTOKEN', 'QA', 'Token de acceso Puntos Colombia', '', '2000-01-01 00:00:00');

INSERT INTO FamiliaProducto (IdFamiliaProducto, FamiliaProducto) VALUES
  ('CORR', 'Gasolina Corriente'),
  ('DIES', 'Diesel'),
  ('EXTR', 'Gasolina Extra'),
  ('PLUS', 'Gasolina Plus'),
  ('PREM', 'Gasolina Premium'),
  ('SUPM', 'Super Max'),
  ('SUPR', 'Supreme');

INSERT INTO Producto (IdProducto, NombreProducto, IdFamiliaProducto) VALUES
  (1, 'Gasolina Corriente', 'CORR'),
  (2, 'Gasolina Extra', 'EXTR'),
  (3, 'Diesel', 'DIES');

INSERT INTO NivelPrecio (IdNivelPrecio, NivelPrecio) VALUES (1, 1), (2, 2), (3, 3);

INSERT INTO FormaPago (IdFormaPago, FormaPago, VisiblePOS) VALUES
  ('EFECT', 'Efectivo', 1),
  ('TARJE', 'Tarjeta debito/credito', 1),
  ('REDEB', 'Datafono Redeban', 1),
  ('CREDB', 'Datafono Credibanco', 1),
  ('MPAGO', 'Mercado Pago QR', 1),
  ('CREDI', 'Credito flota local', 0),
  ('AUGAS', 'Credito Autogas', 0),
  ('TEXA', 'Credito Texaco', 0),
  ('VOULM', 'Vales Satelite Miles', 0),
  ('LIFEM', 'LifeMiles', 0),
  ('LEAL', 'Puntos Leal', 0);

INSERT INTO EstadoPosicion (IdEstadoPosicion, EstadoPosicion) VALUES
  (0, 'Inactiva'),
  (1, 'Disponible'),
  (2, 'Autorizada'),
  (3, 'Despachando');
