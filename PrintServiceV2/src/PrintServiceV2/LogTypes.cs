/*
 * Declares the log callback delegate and the two log severity levels.
 */
namespace PrintServiceV2
{
    public delegate void AddLogHandeler(logItem logItem);

    public enum logClass
    {
        Normal = 0,
        Error = 1,
    }
}
