// Stand-in for ClockStone AudioToolkit's AudioCategory, AudioItem and AudioSubItem: volume holders; a category's total volume includes the global volume.
public class AudioCategory
{
    public string Name;
    public float Volume = 1f;

    public AudioCategory(string name)
    {
        Name = name;
    }

    public float VolumeTotal
    {
        get { return Volume * AudioController.GetGlobalVolume(); }
    }
}

public class AudioItem
{
    public string Name;
    public float Volume = 1f;
    public AudioCategory category;
}

public class AudioSubItem
{
    public float Volume = 1f;
    public AudioItem item;
}
