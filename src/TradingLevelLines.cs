/*
 * Builds a table of price level lines for every power of ten from 0.01 to 10000 and appends each
 * one to the shared m_Lines collection. BuildLines scales fixed mantissas by each decade through
 * Price and filters them with InRange. It sets the decimal places with Places, then runs each
 * level object before adding it.
 */
using System;
using System.Collections;
using Easychart.Finance;
using Easychart.Finance.Win;

namespace ELRIVIK
{
    public partial class TradingLevelLines
    {
        private const double LowestPrice = 0.01;
        private const double HighestPrice = 10000;

        /// <summary>
        /// Fills m_Lines with the TradingLevels line sets for prices from 0.01 to 10000
        /// </summary>
        private static void BuildLines()
        {
            double[] majors = new double[] { 1, 2, 3, 5, 8 };
            double[] mediums = new double[] { 1.5, 2.5, 4, 6.5, 9 };
            double[] steps = new double[] { 0.1, 0.2, 0.3, 0.5, 0.8 };

            // k from -2 to 4 gives decades 0.01 through 10000, so multiples above the top bound,
            // such as 2 × 10000, are dropped by InRange.
            for (int k = -2; k <= 4; k++)
            {
                double decade = Math.Pow(10, k);
                foreach (double m in majors)
                {
                    double point = Price(m, decade);
                    if (InRange(point))
                    {
                        MajorTradingLevel line = new MajorTradingLevel(point, Places(point));
                        line.MajorTradingLevelRun();
                        m_Lines.Add(line);
                    }
                }
                foreach (double m in mediums)
                {
                    double point = Price(m, decade);
                    if (InRange(point))
                    {
                        MediumTradingLevel line = new MediumTradingLevel(point, Places(point));
                        line.MediumTradingLevelRun();
                        m_Lines.Add(line);
                    }
                }
                for (int n = 0; n <= 9; n++)
                {
                    // Special levels sit at n.72 of each decade, for example n = 3 and k = -1
                    // gives 0.372.
                    double point = Price(n + 0.72, decade);
                    if (InRange(point))
                    {
                        SpecialNumbersLevel line = new SpecialNumbersLevel(point, Places(point));
                        line.SpecialNumbersLevelRun();
                        m_Lines.Add(line);
                    }
                    foreach (double step in steps)
                    {
                        point = Price(n + step, decade);
                        // n > 0 skips steps like 0.3 × decade, which equal a major mantissa of the
                        // decade below.
                        if (n > 0 && InRange(point))
                        {
                            MinorTradingLevel line = new MinorTradingLevel(point, Places(point));
                            line.MinorTradingLevelRun();
                            m_Lines.Add(line);
                        }
                    }
                }
                // sub-minor levels: the minor steps one decade finer, within this decade
                for (int n = 10; n <= 99; n++)
                {
                    foreach (double step in steps)
                    {
                        // Dividing the decade by ten yields finer points, for example n = 47, step
                        // 0.3, k = 0 gives 47.3 × 0.1 = 4.73.
                        double point = Price(n + step, decade / 10);
                        if (InRange(point))
                        {
                            SubMinorTradingLevel line = new SubMinorTradingLevel(point, Places(point));
                            line.SubMinorTradingLevelRun();
                            m_Lines.Add(line);
                        }
                    }
                }
            }
        }

        private static double Price(double mantissa, double decade)
        {
            // Rounding to six decimals keeps products like 3 × 0.1 at 0.3 instead of
            // 0.30000000000000004, which keeps the loop in Places short.
            return Math.Round(mantissa * decade, 6);
        }

        private static bool InRange(double point)
        {
            return point >= LowestPrice && point <= HighestPrice;
        }

        /// <summary>
        /// Decimal places that show the price in full, at least two
        /// </summary>
        private static int Places(double point)
        {
            int places = 2;
            // For 0.372, two places give 0.37, which differs, and three give 0.372, so 3 is
            // returned.
            while (Math.Round(point, places) != point)
            {
                places++;
            }
            return places;
        }
    }
}
