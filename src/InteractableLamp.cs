/*
 * Switches a lamp between lit and unlit by toggling its light object and swapping one material
 * slot on its mesh.
 */
using UnityEngine;
using UnityEngine.Rendering;
using BitStrap;

public class InteractableLamp : MonoBehaviour
{
  [SerializeField] private bool _turnOn = true;
  [SerializeField] private GameObject _light;
  [SerializeField] private MeshRenderer _lightMesh;
  [SerializeField] private int _materialIndex;
  [SerializeField] private Material _glowingMaterial;
  [SerializeField] private Material _turnedOffMaterial;

  private Material[] _materials;
  private bool _isTurnedOn;

  private void Awake()
  {
    // Renderer.materials returns a copy, which is why TurnOn assigns the edited array back.
    _materials = _lightMesh.materials;
    // Seeding the opposite state lets the first TurnOn get past its early return and apply
    // _turnOn.
    _isTurnedOn = !_turnOn;
    TurnOn(_turnOn);
  }

  public void TurnOn(bool value)
  {
    if (_isTurnedOn == value) return;

    _light.gameObject.SetActive(value);

    _materials[_materialIndex] = value ? _glowingMaterial : _turnedOffMaterial;
    _lightMesh.materials = _materials;

    _isTurnedOn = value;
  }
}
