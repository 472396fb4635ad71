namespace SelroLor.Nini.Config
{
    /// <summary>
    ///     Represents the method that will handle the event raised by a IConfig
    ///     object.
    /// </summary>
    public delegate void ConfigKeyEventHandler ( object pSender, ConfigKeyEventArgs pE );
}
