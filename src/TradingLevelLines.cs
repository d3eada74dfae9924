using System.Collections;
using Easychart.Finance;
using Easychart.Finance.Win;

namespace ELRIVIK
{
    public partial class TradingLevelLines
    {
        public static ArrayList m_Lines = new ArrayList();
    }
}
