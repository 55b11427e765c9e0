// Stand-in for PUN classic's PhotonPlayer: the local player's id, nickname and custom properties.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    private readonly Hashtable properties = new Hashtable();

    public int ID { get; private set; }
    public string NickName { get; set; }
    public string name { get { return NickName; } set { NickName = value; } }
    public Hashtable CustomProperties { get { return properties; } }
    public Hashtable customProperties { get { return properties; } }

    public PhotonPlayer(bool isLocal, int actorID, string name)
    {
        ID = actorID;
        NickName = name;
    }

    // Merges the given values into the player's properties; a null value removes the key.
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        // expectedValues is ignored here, so the values apply at once with no check.
        Merge(properties, propertiesToSet);
    }

    internal static void Merge(Hashtable target, Hashtable changes)
    {
        if (changes == null || ReferenceEquals(target, changes))
        {
            return;
        }
        foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(changes))
        {
            if (pair.Value == null)
            {
                target.Remove(pair.Key);
            }
            else
            {
                target[pair.Key] = pair.Value;
            }
        }
    }

    public override string ToString()
    {
        return "#" + ID.ToString("00") + " '" + NickName + "'";
    }
}
