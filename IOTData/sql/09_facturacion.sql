-- Facturacion: anulaciones y notas debito de facturas de combustible.
-- Dueno: IOTData.ResolucionFacturacionDA. Sin llaves foraneas.
-- Una factura es una venta de combustible (Venta, 03_venta.sql) de la estacion de la resolucion
-- (ResolucionFacturacion, 01_estacion.sql) cuyo recibo (IdVentaLocal) esta en el rango de numeracion
-- de la resolucion: Factura = IdVentaLocal.

-- Factura anulada (POS o electronica segun la resolucion), con el motivo y quien la anulo.
CREATE TABLE FacturaAnulada (
  IdFacturaAnulada INT AUTO_INCREMENT PRIMARY KEY,
  IdResolucionFacturacion INT NOT NULL,
  Factura INT NOT NULL,
  IdVenta INT NOT NULL,
  Motivo VARCHAR(250) NOT NULL,
  IdUsuario INT NOT NULL,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UK_FacturaAnulada (IdResolucionFacturacion, Factura)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Nota debito sobre una factura POS: valor que se cobra de mas y su concepto (TipoNota).
CREATE TABLE NotaDebito (
  IdNotaDebito INT AUTO_INCREMENT PRIMARY KEY,
  IdResolucionFacturacion INT NOT NULL,
  Factura INT NOT NULL,
  IdVenta INT NOT NULL,
  Monto DECIMAL(18,3) NOT NULL,
  TipoNota VARCHAR(100) NOT NULL,
  IdUsuario INT NOT NULL,
  Fecha DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_NotaDebito_Factura (IdResolucionFacturacion, Factura)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
