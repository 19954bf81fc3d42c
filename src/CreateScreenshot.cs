/*
 * Saves a screenshot when P is pressed; the static counter keeps files taken within the same
 * minute distinct.
 */
using System;
using UnityEngine;

public class CreateScreenshot : MonoBehaviour
{
    public static int count = 0;

    private void Update()
    {
        if( Input.GetKeyDown( KeyCode.P ) )
        {
            string filePath = Application.persistentDataPath + "/Screenshot_" + DateTime.Now.ToString( "yyyyMMddHHmm" ) + "_" + count + ".png";
            Debug.Log( filePath );
            // Factor 4 captures at four times the screen resolution.
            Application.CaptureScreenshot( filePath, 4 );
            count++;
        }
    }
}
