-- Setup for the IOTControlExample lines of the README, on a fresh database (./run.sh start or ./run.sh db):
--   mysql -uiot -piot -h127.0.0.1 iot < examples/IOTControlExample/ejemplo.sql
-- Station 2 "EDS externos": MasterOnline in slot 1 (code 501), Satelite in slot 2 (code 7001, PCC-7001), card-terminal
-- code RB-A; island 1, dispenser DISP-1, position 1 with grade 1 (IdGrado 1) on a Gasolina Corriente tank at 15000;
-- attendant 1 with a shift opened 2025-01-15 06:00; Gasolina Corriente coded 101 in MasterOnline and 301 in Satelite.
-- Owner 1 gets a fleet client whose vehicle carries identifier 7001000001 (clave 4321) with 500000 on its account.
INSERT INTO Estacion (IdEstacion, NombreEstacion, Activo, IdPropietarioEDS, IdTipoSistema1, CodigoEDSSistema1, IdTipoSistema2, CodigoEDSSistema2, PCC, CodigoRedeban)
VALUES (2, 'EDS externos', 1, 1, 'MAOL', 501, 'SATE', 7001, 'PCC-7001', 'RB-A');
INSERT INTO Isla (IdIsla, IdEstacion, NumeroIslaLocal) VALUES (1, 2, 1);
INSERT INTO Dispensador (IdDispensador, IdEstacion, IdIsla, NumeroDispensadorLocal) VALUES ('DISP-1', 2, 1, 1);
INSERT INTO Posicion (IdPosicion, IdDispensador, NumeroPosicionLocal) VALUES (1, 'DISP-1', 1);
INSERT INTO Tanque (IdTanque, IdEstacion, NumeroTanqueLocal, IdProducto) VALUES (1, 2, 1, 1);
INSERT INTO Grado (IdGrado, IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio) VALUES (1, 1, 1, 1, 1);
INSERT INTO PrecioProducto (IdEstacion, IdFamiliaProducto, IdNivelPrecio, Precio) VALUES (2, 'CORR', 1, 15000);
INSERT INTO CodigoProductoSistema (IdProducto, IdTipoSistema, CodigoProductoSistema) VALUES (1, 'MAOL', 101), (1, 'SATE', 301);
INSERT INTO Islero (IdIslero, IdEstacion, Cedula, Nombres, Apellidos) VALUES (1, 2, '80111222', 'Luis', 'Mora');
INSERT INTO Turno (IdEstacion, IdTurnoLocal, IdIsla, IdIslero, FechaApertura) VALUES (2, 1, 1, 1, '2025-01-15 06:00:00');
INSERT INTO ClienteEDS (IdClienteEDS, IdPropietarioEDS, Nombre, NIT) VALUES (1, 1, 'Flota ejemplo', '900123456');
INSERT INTO CuentaClienteEDS (IdCuentaClienteEDS, IdClienteEDS, Nombre, Saldo) VALUES (1, 1, 'Cuenta', 500000);
INSERT INTO Vehiculo (IdVehiculo, IdPropietarioEDS, IdClienteEDS, IdCuentaClienteEDS, Placa) VALUES (1, 1, 1, 1, 'EJE123');
INSERT INTO Identificador (IdVehiculo, IdPropietarioEDS, IdTipoIdentificador, IdentificadorWeb, Clave) VALUES (1, 1, 'BANDA', '7001000001', '4321');
INSERT INTO UsuarioEstacion (IdUsuario, IdEstacion) VALUES (1, 2);
