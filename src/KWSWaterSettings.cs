/*
 * Holds two serializable sets of water appearance values, and SetUnderwater picks between them
 * from its flag.
 */
using UnityEngine;

public class KWSWaterSettings : MonoBehaviour
{
  [SerializeField] private Settings _outsideSettings;
  [SerializeField] private Settings _underwaterSettings;

  public void SetUnderwater(bool isUnderwater)
  {
    var setts = isUnderwater ? _underwaterSettings : _outsideSettings;
  }

  [System.Serializable]
  public class Settings
  {
    public float transparent;
    public Color waterColor;
    public Color turbidityColor;
    public float turbidity;
  }
}
