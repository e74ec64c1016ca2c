-- Credito: clientes de flota de la EDS, cuentas con saldo, vehiculos e identificadores,
-- autorizaciones de credito (combustible y canastilla) y log de operaciones web.
-- Dueno: CreditoDA / LogOperacionDA. Sin llaves foraneas (el orden de carga no importa).

CREATE TABLE TipoIdentificador (
    IdTipoIdentificador VARCHAR(10) NOT NULL PRIMARY KEY,
    Nombre VARCHAR(50) NOT NULL,
    Activo TINYINT(1) NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE EstadoAutorizacion (
    IdEstadoAutorizacion VARCHAR(10) NOT NULL PRIMARY KEY,
    Nombre VARCHAR(50) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Cliente de flota; pertenece a un propietario de EDS.
CREATE TABLE ClienteEDS (
    IdClienteEDS INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    IdPropietarioEDS INT NOT NULL,
    IdDescuentoClienteEDS INT NULL,
    Nombre VARCHAR(150) NOT NULL,
    NIT VARCHAR(30) NULL,
    Direccion VARCHAR(150) NULL,
    Telefono VARCHAR(50) NULL,
    Contacto VARCHAR(100) NULL,
    Email VARCHAR(100) NULL,
    Activo TINYINT(1) NOT NULL DEFAULT 1,
    FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY IX_ClienteEDS_Propietario (IdPropietarioEDS)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Cuenta del cliente: Saldo es el saldo disponible (recargas suman, ventas a credito restan).
CREATE TABLE CuentaClienteEDS (
    IdCuentaClienteEDS INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    IdClienteEDS INT NOT NULL,
    Nombre VARCHAR(100) NOT NULL,
    IdTipoCuentaCliente VARCHAR(10) NULL,
    IdNivelPrecio INT NULL,
    CentroCosto VARCHAR(50) NULL,
    CupoApertura DECIMAL(18,3) NOT NULL DEFAULT 0,
    Saldo DECIMAL(18,3) NOT NULL DEFAULT 0,
    FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    FechaFinalizacion DATETIME NULL,
    Activo TINYINT(1) NOT NULL DEFAULT 1,
    KEY IX_CuentaClienteEDS_Cliente (IdClienteEDS)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Movimientos del saldo: Valor positivo = recarga, negativo = venta a credito. Saldo = saldo despues.
CREATE TABLE MovimientoSaldoCuenta (
    IdMovimientoSaldoCuenta INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    IdCuentaClienteEDS INT NOT NULL,
    Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    IdTipoMovimiento VARCHAR(10) NOT NULL,
    Valor DECIMAL(18,3) NOT NULL,
    Saldo DECIMAL(18,3) NOT NULL,
    Observacion VARCHAR(250) NULL,
    IdUsuario INT NULL,
    IdEstacion INT NULL,
    IdVenta INT NULL,
    IdAutorizacionOnLine INT NULL,
    IdAutorizacionCanastillaCredito INT NULL,
    KEY IX_MovimientoSaldoCuenta_Cuenta (IdCuentaClienteEDS, Fecha)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Descuento de un cliente; IdFamiliaProducto NULL = aplica a todo (y a canastilla).
CREATE TABLE DescuentoClienteEDS (
    IdDescuentoClienteEDS INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    IdClienteEDS INT NOT NULL,
    IdFamiliaProducto VARCHAR(10) NULL,
    Valor DECIMAL(18,3) NOT NULL DEFAULT 0,
    EsPorcentaje TINYINT(1) NOT NULL DEFAULT 0,
    FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    FechaFinalizacion DATETIME NULL,
    Activo TINYINT(1) NOT NULL DEFAULT 1,
    KEY IX_DescuentoClienteEDS_Cliente (IdClienteEDS)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Vehiculo (
    IdVehiculo INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    IdPropietarioEDS INT NOT NULL,
    IdClienteEDS INT NOT NULL,
    IdCuentaClienteEDS INT NOT NULL,
    IdDescuentoClienteEDS INT NULL,
    IdTipoVehiculo VARCHAR(10) NULL,
    Placa VARCHAR(20) NOT NULL,
    Activo TINYINT(1) NOT NULL DEFAULT 1,
    KEY IX_Vehiculo_Placa (IdPropietarioEDS, Placa),
    KEY IX_Vehiculo_Cuenta (IdCuentaClienteEDS)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Identificador de un vehiculo (placa, tarjeta banda, iButton, cedula...). Clave vacia/NULL = sin clave.
CREATE TABLE Identificador (
    IdIdentificador INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    IdVehiculo INT NOT NULL,
    IdPropietarioEDS INT NOT NULL,
    IdTipoIdentificador VARCHAR(10) NOT NULL,
    IdentificadorWeb VARCHAR(100) NOT NULL,
    Clave VARCHAR(100) NULL,
    Activo TINYINT(1) NOT NULL DEFAULT 1,
    FechaCreacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY IX_Identificador_Web (IdentificadorWeb, IdTipoIdentificador),
    KEY IX_Identificador_Vehiculo (IdVehiculo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Autorizacion de venta de combustible a credito: local (SKY) o de un sistema externo (MAOL, AGAS, SATE, TEXA).
-- Una autorizacion AUTO de SKY sin sincronizar reserva su Dinero en la cuenta.
CREATE TABLE AutorizacionOnLine (
    IdAutorizacionOnLine INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    IdEstacion INT NOT NULL,
    IdGrado INT NULL,
    Kilometraje INT NOT NULL DEFAULT 0,
    IdentificadorWeb VARCHAR(100) NULL,
    IdTipoIdentificador VARCHAR(10) NULL,
    IdIslero INT NULL,
    FechaInicioTurno DATETIME NULL,
    IdTipoSistema VARCHAR(10) NULL,
    FechaAutorizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    NumeroAutorizacionOnLine VARCHAR(64) NULL,
    IdEstadoAutorizacion VARCHAR(10) NULL,
    Mensaje VARCHAR(1000) NULL,
    IdClienteEDS INT NULL,
    IdCuentaClienteEDS INT NULL,
    IdVehiculo INT NULL,
    Nombre VARCHAR(150) NULL,
    NIT VARCHAR(30) NULL,
    Placa VARCHAR(20) NULL,
    Saldo DECIMAL(18,3) NOT NULL DEFAULT 0,
    Dinero DECIMAL(18,3) NOT NULL DEFAULT 0,
    Volumen DECIMAL(18,3) NOT NULL DEFAULT 0,
    Precio DECIMAL(18,3) NOT NULL DEFAULT 0,
    EsDinero TINYINT(1) NOT NULL DEFAULT 1,
    IdFormaPago VARCHAR(10) NULL,
    ValorDescuento DECIMAL(18,3) NOT NULL DEFAULT 0,
    EsPorcentajeDescuento TINYINT(1) NOT NULL DEFAULT 0,
    InformacionAdicional TINYINT(1) NOT NULL DEFAULT 0,
    VentaZero TINYINT(1) NOT NULL DEFAULT 0,
    Sincronizado TINYINT(1) NOT NULL DEFAULT 0,
    FechaSincronizacion DATETIME NULL,
    KEY IX_AutorizacionOnLine_Sinc (Sincronizado, IdEstadoAutorizacion),
    KEY IX_AutorizacionOnLine_Cuenta (IdCuentaClienteEDS)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE InformacionAdicionalTerpel (
    IdInformacionAdicionalTerpel INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    IdAutorizacionOnLine INT NOT NULL,
    InformacionAdicional TEXT NULL,
    Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY IX_InformacionAdicionalTerpel_Aut (IdAutorizacionOnLine)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Autorizacion de compra a credito en la tienda (canastilla). IdVentaCanastilla se llena al registrar la venta.
CREATE TABLE AutorizacionCanastillaCredito (
    IdAutorizacionCanastillaCredito INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    IdEstacion INT NOT NULL,
    IdentificadorWeb VARCHAR(100) NULL,
    IdTipoIdentificador VARCHAR(10) NULL,
    IdIslero INT NULL,
    FechaInicioTurno DATETIME NULL,
    FechaAutorizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    ValorSolicitado DECIMAL(18,3) NOT NULL DEFAULT 0,
    IdEstadoAutorizacion VARCHAR(10) NULL,
    Mensaje VARCHAR(1000) NULL,
    IdClienteEDS INT NULL,
    IdCuentaClienteEDS INT NULL,
    IdVehiculo INT NULL,
    Placa VARCHAR(20) NULL,
    Saldo DECIMAL(18,3) NOT NULL DEFAULT 0,
    ValorDescuento DECIMAL(18,3) NULL,
    IdVentaCanastilla INT NULL,
    FechaRegistroVenta DATETIME NULL,
    KEY IX_AutorizacionCanastillaCredito_Venta (IdVentaCanastilla)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Intercambios con servicios externos (peticion y respuesta).
CREATE TABLE LogOperacionWeb (
    IdLogOperacionWeb INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    FechaPeticion DATETIME NULL,
    FechaRespuesta DATETIME NULL,
    Peticion LONGTEXT NULL,
    Respuesta LONGTEXT NULL,
    IdTipoOperacion VARCHAR(10) NULL,
    IdTipoSistema VARCHAR(10) NULL,
    IdEstacion INT NULL,
    IdVenta INT NULL,
    KEY IX_LogOperacionWeb_Estacion (IdEstacion, FechaPeticion)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

INSERT INTO TipoIdentificador (IdTipoIdentificador, Nombre) VALUES
    ('PLACA', 'Placa'),
    ('BANDA', 'Tarjeta banda magnetica'),
    ('IBUTT', 'iButton'),
    ('CEDUL', 'Cedula'),
    ('RFID', 'Chip RFID');

INSERT INTO EstadoAutorizacion (IdEstadoAutorizacion, Nombre) VALUES
    ('AUTO', 'Autorizada'),
    ('RECH', 'Rechazada');
