-- Area del islero y paginas de soporte (W39, W40): lo que guardan ademas de 01..04.
-- Los turnos van en Turno y los presets en ProgramacionVenta.

-- Paquetes enviados a las tarjetas SKY de los dispensadores (TransmisionMensajesTarjetaSky, por
-- DispensadorBL). El canal hacia la tarjeta no esta en este repositorio: el paquete queda aqui para
-- quien lo despache, y LogPaquetes los muestra por dia.
CREATE TABLE LogPaquete (
  IdLogPaquete INT AUTO_INCREMENT PRIMARY KEY,
  Fecha DATETIME NOT NULL,
  IdEstacion INT NOT NULL,
  IdDispensador VARCHAR(50) NOT NULL,
  TipoMensaje VARCHAR(5) NOT NULL,
  Paquete VARCHAR(500) NOT NULL,
  KEY IX_LogPaquete_Fecha (Fecha)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
