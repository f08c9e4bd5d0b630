/*
 * Stretches the table's x and z scale to fit the screen's height-to-width ratio and places it just
 * in front of the main camera's far clip plane. It fits once in Start and again on each
 * orientation change reported by OrientationController, which it listens to until disabled.
 */
using UnityEngine;

public class TableScale : MonoBehaviour
{
    /// <summary>
    /// At this ratio the base scales 1.96 and 3.47 are used unchanged; a taller screen shrinks
    /// both.
    /// </summary>
    const float defaultRatio = 1.775f;
    const float defaultScreenWidth = 239;
    const float defaultScreenHeight = 424;

    float localScaleX = 1.96f;
    float localScaleZ = 3.47f;
    void Start()
    {
        float ratio = (float)Screen.height / Screen.width;
            ScaleTableFit(ratio);

        OrientationController.OnChangeOrientation += AdjustTableOnOrientationChange;
    }

    private void OnDisable()
    {
        OrientationController.OnChangeOrientation -= AdjustTableOnOrientationChange;
    }

    void AdjustTableOnOrientationChange(ScreenOrientation newOrientation)
    {
        float width = 0;
        float height = 0; 
        if(newOrientation == ScreenOrientation.Landscape)
        {
            
            // Landscape takes the longer side as the width and Portrait takes it as the height,
            // whatever Screen reports at this moment.
            width = Screen.width > Screen.height ? Screen.width : Screen.height;
            height = Screen.width > Screen.height ? Screen.height : Screen.width;
        } else if (newOrientation == ScreenOrientation.Portrait)
        {
            width = Screen.width > Screen.height ? Screen.height : Screen.width;
            height = Screen.width > Screen.height ? Screen.width : Screen.height;
        }
        Utilities.DebugLog("Screen: " + newOrientation.ToString() + "width: " + width + "height: " + height);

        ScaleTableFit(height / width);

    }

   void ScaleTableFit(float screenRatio)
    {
        //Calculate the x and z component of the localScale Vector
 
        var scaleRatio = defaultRatio / screenRatio;
         
        // For a screen ratio of 2.0, scaleRatio is 1.775 / 2 = 0.8875, giving scaleX about 1.74
        // and scaleZ about 3.08.
        var scaleX = localScaleX * scaleRatio;
      

        var scaleZ = localScaleZ * scaleRatio;
        
   
        
        transform.localScale = new UnityEngine.Vector3(scaleX, transform.localScale.y, scaleZ);
        
        transform.position = Camera.main.transform.position + Camera.main.transform.forward * (Camera.main.farClipPlane - 0.05f);

        var deltaScaleZ = scaleZ - localScaleZ;
        // Shifts the table along y by half the change in z scale; in the 2.0 example deltaScaleZ
        // is about -0.39, so the table rises about 0.195.
        transform.position -= new Vector3(0,deltaScaleZ / 2 ,0);
        
    }

    public static  Vector2 GetMainGameViewSize()
    {
        // Looks up the editor's game view type by name and calls its non-public static size method
        // through reflection; the type only resolves where the editor assembly is loaded.
        System.Type T = System.Type.GetType("UnityEditor.GameView,UnityEditor");
        System.Reflection.MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        System.Object Res = GetSizeOfMainGameView.Invoke(null,null);
        return (Vector2)Res;
    }
}
