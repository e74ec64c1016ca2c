using System;

namespace Entidades
{
    /// <summary>Bodega de tienda de la estacion; NumIsla 0 = no es de una isla.</summary>
    public class BodegaCanasta
    {
        public int IdBodega { get; set; }
        public int IdEstacion { get; set; }
        public int NumIsla { get; set; }
        public string Nombre { get; set; }
        public bool Activo { get; set; }
        public bool InvGlobal { get; set; }
        public bool Principal { get; set; }
        public DateTime FechaActualizacion { get; set; }
    }
}
