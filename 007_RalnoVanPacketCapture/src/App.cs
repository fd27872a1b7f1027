using System.Windows;

namespace RalnoVan.PacketCapture
{
    public partial class App : Application
    {
        SingleInstanceGuard m_mutex;
        bool m_startDemo;
    }
}
