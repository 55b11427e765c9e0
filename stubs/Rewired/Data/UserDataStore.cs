// Stand-in for Rewired.Data.UserDataStore / UserDataStore_PlayerPrefs: saving user bindings is a no-op (bindings are not persisted headless).
namespace Rewired.Data
{
    public abstract class UserDataStore : UnityEngine.MonoBehaviour
    {
        public abstract void Save();
    }

    public class UserDataStore_PlayerPrefs : UserDataStore
    {
        public override void Save()
        {
        }
    }
}
