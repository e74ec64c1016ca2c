-- Configuracion de la estacion desde la web (modulos, islas, dispensadores, posiciones, grados,
-- tanques, terminales, textos del recibo): lo que esas paginas guardan ademas de 01_estacion.sql.
-- Los textos del recibo van en Estacion.EncabezadoRecibo / PieDePaginaRecibo.

-- Usuario web que habilito el modulo o guardo la terminal por ultima vez.
ALTER TABLE EstacionModuloSKY ADD COLUMN IdUsuario INT NULL;
ALTER TABLE Terminal ADD COLUMN IdUsuario INT NULL;

-- Solicitudes de configuracion enviadas a un dispensador (DispensadorBL.solicitarConfiguracion),
-- pendientes de despachar al controlador.
CREATE TABLE SolicitudConfiguracionDispensador (
  IdSolicitudConfiguracionDispensador INT AUTO_INCREMENT PRIMARY KEY,
  IdDispensador VARCHAR(50) NOT NULL,
  FechaSolicitud DATETIME NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
