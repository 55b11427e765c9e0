// Stand-in for Rewired.Data.UserDataStore / UserDataStore_PlayerPrefs: the players' keyboard maps kept in PlayerPrefs, saved on Save() and loaded when the store starts.
using System;
using UnityEngine;

namespace Rewired.Data
{
    public abstract class UserDataStore : MonoBehaviour
    {
        public abstract void Save();
    }

    public class UserDataStore_PlayerPrefs : UserDataStore
    {
        // Each binding is kept as three ints under the map's key: its action, pole and key.
        public override void Save()
        {
            // Only the keyboard's Default map is saved here, while Rewired's own store also keeps
            // the mouse and joystick maps.
            foreach (Player player in ReInput.players.All)
            {
                ControllerMap map = KeyboardMap(player);
                string prefix = Prefix(player);
                PlayerPrefs.SetInt(prefix + "count", map.AllElementMaps.Count);
                for (int i = 0; i < map.AllElementMaps.Count; i++)
                {
                    ActionElementMap element = map.AllElementMaps[i];
                    PlayerPrefs.SetInt(prefix + i + "/action", element.actionId);
                    PlayerPrefs.SetInt(prefix + i + "/pole", (int)element.axisContribution);
                    PlayerPrefs.SetInt(prefix + i + "/key", (int)Enum.Parse(typeof(KeyCode), element.elementIdentifierName));
                }
            }
        }

        private void Awake()
        {
            foreach (Player player in ReInput.players.All)
            {
                string prefix = Prefix(player);
                int count = PlayerPrefs.GetInt(prefix + "count", -1);
                if (count < 0)
                {
                    continue;
                }
                ControllerMap map = KeyboardMap(player);
                map.Clear();
                for (int i = 0; i < count; i++)
                {
                    KeyCode key = (KeyCode)PlayerPrefs.GetInt(prefix + i + "/key");
                    map.Bind(null, PlayerPrefs.GetInt(prefix + i + "/action"), (Pole)PlayerPrefs.GetInt(prefix + i + "/pole"), key.ToString());
                }
            }
        }

        private static ControllerMap KeyboardMap(Player player)
        {
            return player.controllers.maps.GetMap(ControllerType.Keyboard, 0, "Default", "Default");
        }

        private static string Prefix(Player player)
        {
            return "Rewired/" + player.name + "/Keyboard/Default/Default/";
        }
    }
}
