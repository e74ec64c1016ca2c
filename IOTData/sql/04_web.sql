-- Web back office: user roles, web users and their stations, favourite pages, and the menu
-- resources a station role may use (Principal.master, RolesEstacion pages).
-- Reads (owned by 01_estacion.sql): Estacion (IdEstacion), PropietarioEDS (IdPropietarioEDS).

-- User roles (Usuario.IdRolUsuario): ADMI administrator, PROP station owner, PERS station staff
-- (menu comes from its station role, RolEstacion), CLIC shared fleet client (local fleet menu only).
CREATE TABLE Rol (
  IdRolUsuario VARCHAR(4) NOT NULL,
  RolUsuario VARCHAR(50) NOT NULL,
  PRIMARY KEY (IdRolUsuario)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Clave is kept as the user typed it (the edit page shows it back), compared case-sensitively.
CREATE TABLE Usuario (
  IdUsuario INT NOT NULL AUTO_INCREMENT,
  Usuario VARCHAR(50) NOT NULL,
  Clave VARCHAR(100) CHARACTER SET utf8mb4 COLLATE utf8mb4_bin NOT NULL,
  Nombre VARCHAR(100) NOT NULL,
  Apellido VARCHAR(100) NOT NULL DEFAULT '',
  Direccion VARCHAR(200) NULL,
  Email VARCHAR(100) NULL,
  Telefono VARCHAR(50) NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  IdPropietarioEDS INT NOT NULL DEFAULT 0,
  IdRolUsuario VARCHAR(4) NOT NULL,
  IdRolEstacion INT NULL,
  PRIMARY KEY (IdUsuario),
  UNIQUE KEY UK_Usuario (Usuario)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Stations a web user may choose in the station selector (EstacionDA.TraerEstacionesUsuario).
CREATE TABLE UsuarioEstacion (
  IdUsuario INT NOT NULL,
  IdEstacion INT NOT NULL,
  PRIMARY KEY (IdUsuario, IdEstacion)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Favourite pages of a user; UrlPagina is the page path as requested ("/Dashboard.aspx").
-- Removing a favourite only clears Activo; adding it again reactivates the same row.
CREATE TABLE Favorito (
  IdFavorito INT NOT NULL AUTO_INCREMENT,
  IdUsuario INT NOT NULL,
  UrlPagina VARCHAR(200) NOT NULL,
  NombrePagina VARCHAR(100) NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  PRIMARY KEY (IdFavorito),
  UNIQUE KEY UK_Favorito (IdUsuario, UrlPagina)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Main menu options (IdRecurso = Entidades.RecursosEnum value) and their sub-options; the names
-- are the ones the menu pages compare against.
CREATE TABLE Recurso (
  IdRecurso INT NOT NULL,
  NombreRecurso VARCHAR(100) NOT NULL,
  PRIMARY KEY (IdRecurso)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE SubRecurso (
  IdSubRecurso INT NOT NULL AUTO_INCREMENT,
  IdRecurso INT NOT NULL,
  NombreSubRecurso VARCHAR(100) NOT NULL,
  PRIMARY KEY (IdSubRecurso)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Roles a station defines for its staff users (Usuario.IdRolEstacion, entity field IdRol).
CREATE TABLE RolEstacion (
  IdRolEstacion INT NOT NULL AUTO_INCREMENT,
  IdEstacion INT NOT NULL,
  NombreRol VARCHAR(100) NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  PRIMARY KEY (IdRolEstacion)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Which resources / sub-resources a station role may use.
CREATE TABLE RecursoRolEstacion (
  IdRolEstacion INT NOT NULL,
  IdRecurso INT NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  PRIMARY KEY (IdRolEstacion, IdRecurso)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE SubRecursoRolEstacion (
  IdRolEstacion INT NOT NULL,
  IdSubRecurso INT NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  PRIMARY KEY (IdRolEstacion, IdSubRecurso)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

INSERT INTO Rol (IdRolUsuario, RolUsuario) VALUES
  ('ADMI', 'Administrador'),
  ('PROP', 'Propietario EDS'),
  ('PERS', 'Personal EDS'),
  ('CLIC', 'Cliente compartido');

-- Administrator: usuario admin, clave admin, station 1 of owner 1.
INSERT INTO Usuario (IdUsuario, Usuario, Clave, Nombre, Apellido, Activo, IdPropietarioEDS, IdRolUsuario, IdRolEstacion) VALUES
  (1, 'admin', 'admin', 'Administrador', 'EDS', 1, 1, 'ADMI', NULL);

INSERT INTO UsuarioEstacion (IdUsuario, IdEstacion) VALUES (1, 1);

INSERT INTO Recurso (IdRecurso, NombreRecurso) VALUES
  (1, 'Dashboard'),
  (2, 'EstadoEDS'),
  (3, 'Canastilla'),
  (4, 'Flota'),
  (5, 'InventarioCombustible'),
  (6, 'MapeoEDS'),
  (7, 'PreciosEDS'),
  (8, 'PersonalizacionRecibo'),
  (9, 'CortesEDS'),
  (10, 'ReportesEDS'),
  (11, 'UsuariosEDS'),
  (12, 'Vendedores'),
  (13, 'VentasEDS');

INSERT INTO SubRecurso (IdRecurso, NombreSubRecurso) VALUES
  (3, 'Dashboard'),
  (3, 'VentasCanastilla'),
  (3, 'ProductosCanastilla'),
  (3, 'SubirProductosCanastilla'),
  (3, 'AnularVentaCanastilla'),
  (4, 'Clientes'),
  (4, 'Descuentos'),
  (4, 'Cuentas'),
  (4, 'Vehiculos'),
  (4, 'Usuarios'),
  (4, 'Gestión Saldo'),
  (4, 'Cambio Venta a Crédito'),
  (4, 'Movimiento Saldo Cuenta Cliente'),
  (4, 'Ventas Combustible Flota'),
  (7, 'Precios Actuales EDS'),
  (7, 'Programación Precios'),
  (9, 'Programación Cortes'),
  (10, 'Lecturas Electrónicas'),
  (10, 'Ventas Combustible'),
  (10, 'Eficiencia Por Flujo Combustible'),
  (10, 'Mantenimiento Dispensadores'),
  (10, 'Calibraciones'),
  (10, 'Resumen Ventas Estacion'),
  (10, 'Ventas Combustible Por Islero'),
  (10, 'Ventas Detalle Combustible Por Islero'),
  (10, 'Resumen Ventas Estacion Por Fecha Turno y Fecha Turno Cierre'),
  (10, 'Corte'),
  (10, 'Corte Programado Día'),
  (10, 'Turno'),
  (10, 'Canasta Turno'),
  (10, 'Comprobante Diario Ventas Canasta'),
  (10, 'Ventas Canasta Por Fechas Turno'),
  (10, 'Movimiento Saldo Cuenta Cliente'),
  (10, 'Venta Combustible Flota'),
  (10, 'Conciliación Inventario Combustible'),
  (10, 'Tabla Aforo'),
  (10, 'Reporte Consolidado PuntoRed'),
  (11, 'Roles Estación'),
  (11, 'Usuarios Estación'),
  (13, 'Ventas Combustible'),
  (13, 'Ventas Recuperadas Combustible');
