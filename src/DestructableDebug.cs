/*
 * Shows each damage amount on a text mesh without taking damage; every physics step resets the
 * text to "na".
 */
using UnityEngine;

public class DestructableDebug : Destructable
{
    public TextMesh text;

    private void FixedUpdate()
    {
        text.text = "na";
    }

    public override void TakeDamage(int amount, Transform sender)
    {
        text.text = amount.ToString();
    }
}
