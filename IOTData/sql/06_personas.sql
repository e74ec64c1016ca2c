-- Usuarios de los clientes de flota (paginas UsuariosPropietarioFlota, modulo FLOTL) y sus roles.
-- Lee: ClienteEDS (02_credito.sql), PropietarioEDS (01_estacion.sql). Los usuarios web, roles de
-- estacion y recursos estan en 04_web.sql; los isleros en 01_estacion.sql.

CREATE TABLE RolUsuarioPropietarioFlota (
  IdRolUsuarioPropietarioFlota VARCHAR(4) NOT NULL PRIMARY KEY,
  Rol VARCHAR(50) NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- La clave se guarda como se escribio (la pagina de edicion la muestra), comparada exacta.
CREATE TABLE UsuarioPropietarioFlota (
  IdUsuarioPropietarioFlota INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IdClienteEDS INT NOT NULL,
  IdPropietarioEDS INT NOT NULL,
  Usuario VARCHAR(50) NOT NULL,
  Clave VARCHAR(100) CHARACTER SET utf8mb4 COLLATE utf8mb4_bin NOT NULL,
  Nombre VARCHAR(100) NOT NULL,
  Apellido VARCHAR(100) NOT NULL DEFAULT '',
  Direccion VARCHAR(200) NULL,
  Email VARCHAR(100) NULL,
  Telefono VARCHAR(50) NULL,
  IdRolUsuarioPropietarioFlota VARCHAR(4) NOT NULL,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  UNIQUE KEY UK_UsuarioPropietarioFlota (Usuario),
  KEY IX_UsuarioPropietarioFlota_Cliente (IdClienteEDS)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

INSERT INTO RolUsuarioPropietarioFlota (IdRolUsuarioPropietarioFlota, Rol, Activo) VALUES
  ('ADMF', 'Administrador flota', 1),
  ('CONF', 'Consulta flota', 1);
