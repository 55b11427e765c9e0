/*
 * Combines several curve-scored inputs into one weighted average. Elements are registered by name
 * with a curve and weight, SetCurveTime supplies an input per element, Evaluate averages only the
 * elements that have an input, and Clear unsets all inputs for the next evaluation.
 */
using System.Collections.Generic;
using UnityEngine;

class FishBaitEvaluator {
  class Element {
    public AnimationCurve curve;
    public float minRange, maxRange, weight, minValue, maxValue;
    /// <summary>
    /// NaN marks an element with no input, which Evaluate skips.
    /// </summary>
    public float curveTime = float.NaN;
    public string name;

    public Element(string name, AnimationCurve curve, float minRange, float maxRange, float weight, float minValue, float maxValue) {
      this.name = name;
      this.curve = curve;
      this.minRange = minRange;
      this.maxRange = maxRange;
      this.weight = weight;
      this.minValue = minValue;
      this.maxValue = maxValue;
    }
  }

  // List of elements
  List<Element> elements = new List<Element>();

  // Add a new element to the evaluator
  public void AddElement(string name, AnimationCurve c, float minRange, float maxRange, float weight, float minValue = float.MinValue, float maxValue = float.MinValue) {
    elements.Add(new Element(name ,c, minRange, maxRange, weight, minValue, maxValue));
  }

  /// <summary>
  /// Only the first element with a matching name is updated; a missing name only logs a warning.
  /// </summary>
  public void SetCurveTime(string name, float curveTime) {
    foreach (Element e in elements) {
      if (e.name == name) {
        e.curveTime = curveTime;
        return;
      }
    }
    Debug.LogWarning("field " + name + " not found");
  }

  // Evaluate the result
  public float Evaluate() {
    float result = 0f;
    float weight = 0f;

    foreach (Element e in elements) {
      
      if (float.IsNaN(e.curveTime)){
        continue;
      }

      float r = e.curve.Evaluate(e.curveTime);

      result += r * e.weight;
      weight += e.weight;
    }

    return result / weight;
  }

  public void Clear() {
    foreach (Element e in elements) {
      e.curveTime = float.NaN;
    }
  }
}
