/// <summary>
/// Whatever moves a speaker's lips while a monolog line plays.
/// </summary>
public interface Ilipsing
{
    void start_lipsing();
    void stop_lipsing();
}
