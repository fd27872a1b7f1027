internal partial class SingleInstanceGuard
{
    /// <summary>
    /// True when no other instance holds the named mutex.
    /// </summary>
    public bool TryAcquire(string name)
    {
        bool createdNew;
        s_mutex = new System.Threading.Mutex(true, name, out createdNew);
        return createdNew;
    }

    public void Dispose()
    {
        if (s_mutex != null)
        {
            s_mutex.Dispose();
            s_mutex = null;
        }
    }
}
