namespace Common.Managers.States
{
    /// <summary>
    /// What a state is started with; each state that needs data defines its own subclass.
    /// </summary>
    public class StartParameter
    {
    }
}
