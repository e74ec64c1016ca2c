-- Flota local (paginas de clientes, cuentas, descuentos y vehiculos): tipos de cuenta y de vehiculo,
-- restricciones de consumo de cada vehiculo y columnas que estas paginas agregan a las tablas de
-- 02_credito.sql (ClienteEDS, Vehiculo). Lo leen ClienteEDSDA, CuentaClienteEDSDA, VehiculoDA,
-- IdentificadorDA y RestriccionVehiculoDA. Sin llaves foraneas.

CREATE TABLE TipoCuentaCliente (
    IdTipoCuentaCliente VARCHAR(10) NOT NULL PRIMARY KEY,
    Descripcion VARCHAR(50) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE TipoVehiculo (
    IdTipoVehiculo VARCHAR(10) NOT NULL PRIMARY KEY,
    TipoVehiculo VARCHAR(50) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Limites de consumo del vehiculo (visitas y valor por dia/semana/mes; PorVolumen: valores en volumen).
CREATE TABLE RestriccionVehiculo (
    IdRestriccionVehiculo INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    IdVehiculo INT NOT NULL,
    Activa TINYINT(1) NOT NULL DEFAULT 1,
    PorVolumen TINYINT(1) NOT NULL DEFAULT 0,
    VisitasDia INT NOT NULL DEFAULT 0,
    VisitasSemana INT NOT NULL DEFAULT 0,
    VisitasMes INT NOT NULL DEFAULT 0,
    ValorVisita DECIMAL(18,3) NOT NULL DEFAULT 0,
    ValorSemana DECIMAL(18,3) NOT NULL DEFAULT 0,
    ValorMes DECIMAL(18,3) NOT NULL DEFAULT 0,
    KEY IX_RestriccionVehiculo_Vehiculo (IdVehiculo)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Dias permitidos: 1 domingo ... 7 sabado (DAYOFWEEK).
CREATE TABLE RestriccionDia (
    IdRestriccionVehiculo INT NOT NULL,
    Dia INT NOT NULL,
    PRIMARY KEY (IdRestriccionVehiculo, Dia)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE RestriccionEstacion (
    IdRestriccionVehiculo INT NOT NULL,
    IdEstacion INT NOT NULL,
    PRIMARY KEY (IdRestriccionVehiculo, IdEstacion)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE RestriccionFamiliaProducto (
    IdRestriccionVehiculo INT NOT NULL,
    IdFamiliaProducto VARCHAR(5) NOT NULL,
    PRIMARY KEY (IdRestriccionVehiculo, IdFamiliaProducto)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- IdPropietario: cliente dueno del vehiculo (0 = ninguno).
ALTER TABLE Vehiculo ADD COLUMN IdPropietario INT NOT NULL DEFAULT 0;

-- Registro de la operacion de creacion del cliente: quien y desde que estacion.
ALTER TABLE ClienteEDS ADD COLUMN IdUsuarioCreacion INT NULL, ADD COLUMN IdEstacionCreacion INT NULL;

INSERT INTO TipoCuentaCliente (IdTipoCuentaCliente, Descripcion) VALUES
    ('PREPA', 'Prepago'),
    ('CREDI', 'Credito');

INSERT INTO TipoVehiculo (IdTipoVehiculo, TipoVehiculo) VALUES
    ('AUTOM', 'Automovil'),
    ('CAMTA', 'Camioneta'),
    ('CAMIO', 'Camion'),
    ('BUS', 'Bus'),
    ('MOTO', 'Motocicleta');
