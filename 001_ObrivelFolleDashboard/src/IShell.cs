namespace Obrivel.FolleDashboard
{
    /// <summary>
    /// The main window's conductor, which shows one screen at a time.
    /// </summary>
    public interface IShell
    {
        void ShowCustomScreen(object screen);

        void ShowWelcomeScreen();
    }
}
