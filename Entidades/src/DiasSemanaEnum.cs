using System;

namespace Entidades
{
    /// <summary>Dias de la semana en el orden de CorteProgramado.Dia (0 = Domingo ... 6 = Sabado).</summary>
    public enum DiasSemanaEnum
    {
        Domingo,
        Lunes,
        Martes,
        Miercoles,
        Jueves,
        Viernes,
        Sabado
    }
}
