namespace Entidades
{
    /// <summary>
    /// Recursos (opciones del menú principal) que se habilitan por rol de estación. El valor es el
    /// IdRecurso de la tabla Recurso.
    /// </summary>
    public enum RecursosEnum
    {
        Dashboard = 1,
        EstadoEDS = 2,
        Canasta = 3,
        FlotaLocal = 4,
        InventarioCombustible = 5,
        MapeoEDS = 6,
        Precios = 7,
        PersonalizacionRecibo = 8,
        Cortes = 9,
        Reportes = 10,
        Usuarios = 11,
        Vendedores = 12,
        VentasCombustible = 13
    }
}
