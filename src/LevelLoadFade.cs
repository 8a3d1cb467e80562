/*
 * Fades the screen to a texture or solid color, loads a scene, then fades back. Both static
 * FadeAndLoadLevel overloads build a "Fade" object carrying this component and a GUITexture, then
 * start DoFade on it as a coroutine. DoFade keeps that object alive across the load, raises alpha
 * from 0 to 1 over fadeLength seconds, loads the level by name or index, lowers alpha back to 0
 * over the same time and destroys the object.
 */
using System.Collections;
using UnityEngine;

public class LevelLoadFade : MonoBehaviour
{
    /// <summary>
    /// level is typed object so it can be a scene name or an index; DoFade picks the load call by
    /// its runtime type, and any non-string goes through Convert.ToInt32, so a boxed 2 loads scene
    /// index 2.
    /// </summary>
    public static void FadeAndLoadLevel(object level, Texture2D fadeTexture, float fadeLength)
    {
        // A null texture falls back to a solid white fade.
        if (fadeTexture == null)
        {
            FadeAndLoadLevel(level, Color.white, fadeLength);
            return;
        }

        //create a new GameObject, with the name "Fade"
        GameObject fade = new GameObject("Fade");
        //add the LevelLoadFade class(meant to be this one) as a component
        fade.AddComponent(typeof(LevelLoadFade));
        //add a GUIExture with the components name "loadinFade.guiTexture"
        fade.AddComponent(typeof(GUITexture));

        fade.transform.position = new Vector3(0.5f, 0.5f, 1000); //place fade game object in the middle of the screen
        // A caller's texture is passed on with destroyTexture false, so DoFade leaves it alive
        // after the fade.
        fade.guiTexture.texture = fadeTexture; //set the GUI texture we wanted on our game object

        (fade.GetComponent(typeof(LevelLoadFade)) as LevelLoadFade).StartCoroutine_Auto((fade.GetComponent(typeof(LevelLoadFade)) as LevelLoadFade).DoFade(level, fadeLength, false));
    }

    public static void FadeAndLoadLevel(object level, Color color, float fadeLength) //use a color value to create a texture that has that color
    {
        // A 1x1 texture holding the color is enough for a solid fill; DoFade destroys it
        // afterwards because it is started with destroyTexture true.
        Texture2D myTexture = new Texture2D(1, 1); //create textures
        myTexture.SetPixel(0, 0, color); //set a texel to be the color of our color
        myTexture.Apply(); //apply changes

        GameObject fade = new GameObject("Fade"); //create a new GameObject, with the name "Fade"
        fade.AddComponent(typeof(LevelLoadFade)); //add the LevelLoadFade class(meant to be this one) as a component
        fade.AddComponent(typeof(GUITexture)); //add a GUIExture with the components name "loadinFade.guiTexture"

        fade.transform.position = new Vector3(0.5f, 0.5f, 1000); //place fade game object in the middle of the screen
        fade.guiTexture.texture = myTexture; //set the GUI texture we wanted on our game object
        GameObject.DontDestroyOnLoad(myTexture); //mark to survive the level load

        (fade.GetComponent(typeof(LevelLoadFade)) as LevelLoadFade).StartCoroutine_Auto((fade.GetComponent(typeof(LevelLoadFade)) as LevelLoadFade).DoFade(level, fadeLength, true)); //call the DoFade methods in our created class
    }

    // the detroyTexture attrib is a way to tell if the texture we're using should be destroyed.
    // primarily used when an image texture is passed into fade so it only lasts as long as it's used.
    // color textures are destroyed anyway
    public virtual IEnumerator DoFade(object level, float fadeLength, bool destroyTexture)
    {
        // stop this game object and it's componets from being destroyed during level loading
        GameObject.DontDestroyOnLoad(gameObject);

        // this line obtains the color attribute of the guiTexture on this object,
        // saves the original color, and then applies an alpha of 0
        // this object starts as being invisable, 
        // changes will not take effet untill passed to obj
        Color c = guiTexture.color;
        c.a = 0.0f;
        guiTexture.color = c;

        // start fade script
        // first fade from nothing to visable over indicated time
        // time.deltatime gives the amount of time elapsed between
        // the last graphic and engine updates
        float time = 0.0f;
        // InverseLerp maps elapsed time to 0..1 and clamps, e.g. fadeLength 2 and time 0.5 give
        // alpha 0.25; a fadeLength of 0 skips the loop entirely.
        while (time < fadeLength)
        {
            time += Time.deltaTime;
            float lerpVal = Mathf.InverseLerp(0, fadeLength, time);
            Color ct = guiTexture.color;
            ct.a = lerpVal;
            guiTexture.color = ct;
            yield return null; //skips rest of loop until next frame
        }

        // make sure we're actully fully visable
        c = guiTexture.color;
        // Time steps seldom land exactly on fadeLength, so the last loop pass can leave alpha just
        // under 1.
        c.a = 1.0f;
        guiTexture.color = c;

        // skip until the next frame
        yield return null;
        // Application is a static class
        // Levels are identified by their scene number
        // Can reference scene via string now instead of an int
        if (level is string)
            Application.LoadLevel((string)level); //load the indicated level
        else
            Application.LoadLevel(System.Convert.ToInt32(level));
        // configure the fade
        // remove the color in the background by reversing the process
        time = 0.0f;
        // This runs after LoadLevel, and the overlay still exists because DontDestroyOnLoad was
        // called at the start. Reversed bounds make alpha fall, e.g. time 0.5 of 2 gives 0.75.
        while (time < fadeLength)
        {
            time += Time.deltaTime;
            float lerpVal = Mathf.InverseLerp(fadeLength, 0, time);
            Color ct = guiTexture.color;
            ct.a = lerpVal;
            guiTexture.color = ct;
            yield return null;
        }

        // after loop is completed, make sure we're invisable
        c = guiTexture.color;
        c.a = 0.0f;
        guiTexture.color = c;
        yield return null;//skip until next frame

        // Destroy is deferred to the end of the frame, so guiTexture can still be read on the next
        // line.
        Destroy(gameObject); //clronge object no longer needed
        if (destroyTexture == true) //some textures will need to survive longer, that's not the case in this level load
            Destroy(guiTexture.texture); //destroy the texture, no need in keeping it around
    }
}
