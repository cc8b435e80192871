using UnityEngine;
using System.IO;

public class ScreenShot : MonoBehaviour
{
    int screenshotCount = 0;
    public string filename = "ScreenShot";
    public bool autoNumber = true;
    /// <summary>
    /// Multiplies the capture resolution: 4 at 1920x1080 gives 7680x4320.
    /// </summary>
    public int superSize = 4;

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            // An empty filename makes the key press do nothing.
            if (string.IsNullOrEmpty(filename)) return;

            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures) + "/";

            // Find the first filename that hasn't been used
            string selectedFileName = folder + filename + ".png";
            if (autoNumber) //determines if it will automatically add a number to the filename
            {
                // screenshotCount is kept between presses, so the search resumes from the last
                // number; the first numbered name is filename1.png.
                while (File.Exists(selectedFileName)) //checks if the file exists
                {
                    screenshotCount++; // add 1 to number of screenshots (with the purpose of creating a unique filename)
                    selectedFileName = folder + filename + screenshotCount + ".png";
                }
            }

            Application.CaptureScreenshot(selectedFileName, superSize);
        }
    }
}
