/*
 * Animates a shine by moving a phase through [0, 1) at speed cycles per second. Each frame it
 * writes the curve's value at that phase into the named float on the graphic's material.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public class ShineAnimatorUI : MonoBehaviour
{
    public AnimationCurve shineCurve;
    public float speed = 1;

    private float currentValue = 0;
    public Graphic shineGraphic;
    public Material shineMaterial;
    public string propertyName;

    void Awake()
    {
        shineGraphic = GetComponent<Graphic>();

        shineMaterial = shineGraphic.material;
    }

    public void Update()
    {
        // Repeat wraps the phase. At speed 2, a 0.3 s frame starting from 0.9 gives 1.5, which
        // wraps to 0.5.
        currentValue = Mathf.Repeat(currentValue + Time.deltaTime * speed, 1f);
        shineMaterial.SetFloat(propertyName, shineCurve.Evaluate(currentValue));
    }

}
