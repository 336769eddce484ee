/*
 * Empty WPF Application subclass; its constructor does nothing.
 */
using System.Windows;
using System.Windows.Markup;

namespace QuaneVelNetWPF
{
    public class App : Application
    {
        public App()
        {
        }

}
}
