/*
 * Pairs a MainBalanceAcumulacion with an approbationNumber string.
 */
using System;

namespace Entidades
{
    public class RootObjectAcumulacion
    {
        public MainBalanceAcumulacion mainBalance { get; set; }
        public string approbationNumber { get; set; }
    }
}
