/*
 * Four int point counts: earned, bonus earned, balance and burned.
 */
using System;

namespace Entidades
{
    public class MainBalanceAcumulacion
    {
        public int pointsEarned { get; set; }
        public int bonusPointsEarned { get; set; }
        public int pointsBalance { get; set; }
        public int pointsBurned { get; set; }
    }
}
