-- Tienda (canastilla): bodegas de la estacion y existencias de los productos en cada una.
-- Categorias, productos y ventas de tienda estan en 03_venta.sql.

-- NumIsla 0 = bodega que no es de una isla. Una sola bodega Principal por estacion (lo controla la pagina).
CREATE TABLE BodegaCanasta (
  IdBodega INT AUTO_INCREMENT PRIMARY KEY,
  IdEstacion INT NOT NULL,
  Nombre VARCHAR(100) NOT NULL,
  NumIsla INT NOT NULL DEFAULT 0,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  InvGlobal TINYINT(1) NOT NULL DEFAULT 0,
  Principal TINYINT(1) NOT NULL DEFAULT 0,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY IX_BodegaCanasta_Estacion (IdEstacion)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Existencia del producto en la bodega; StockMaximo 0 = sin tope. TipoActualizacion e IdUsuario:
-- el ultimo cambio (ACTUALIZACION de limites o AJUSTE de existencia).
CREATE TABLE ProductoBodega (
  IdBodega INT NOT NULL,
  IdProductoCanastilla INT NOT NULL,
  StockMinimo INT NOT NULL DEFAULT 0,
  StockMaximo INT NOT NULL DEFAULT 0,
  StockActual INT NOT NULL DEFAULT 0,
  Activo TINYINT(1) NOT NULL DEFAULT 1,
  FechaActualizacion DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  IdUsuario INT NULL,
  TipoActualizacion VARCHAR(20) NULL,
  PRIMARY KEY (IdBodega, IdProductoCanastilla)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Usuario web que creo el producto (InsertarProductoCanastilla y cargues).
ALTER TABLE ProductoCanastilla ADD COLUMN IdUsuario INT NULL;
