/*
 * Confirmation dialog whose quit button exits the application.
 */
using UnityEngine;

public class QuitAppDialogViewController: UIViewController
{
	public void OnQuitBtn()
    {
        Application.Quit();
    }
}
