using System;

namespace Entidades
{
    /// <summary>
    /// Datos del islero (vendedor) que trabaja en la web de la isla, guardados en Session["Islero"].
    /// </summary>
    [Serializable]
    public class SessionIslero
    {
        public int idIslero { get; set; }
        public int idEstacion { get; set; }
        public string idDispensador { get; set; }
        public int numeroDispensadorLocal { get; set; }
        public int idPosicion { get; set; }
        public int numeroPosicionLocal { get; set; }
        public int idGrado { get; set; }
        public string familiaProducto { get; set; }
        public string idTipoProgramacion { get; set; }
        public string tipoProgramacion { get; set; }
        public decimal cantidad { get; set; }
    }
}
