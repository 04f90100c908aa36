/*
 * Shows the action buttons (hu, gang, peng, ting, chi, pass) and turns clicks into events. Every
 * click handler raises AIreClose first and then its own event. Both events need subscribers,
 * because invoking an event with none throws a NullReferenceException. Update stacks the visible
 * buttons into the poin anchor slots each frame.
 */
using System;
using System.Collections;
using UnityEngine;

public class Listenbutton : MonoBehaviour
{
  public GameObject[] poin;

  public GameObject pengButton;

  public GameObject huButton;

  public GameObject passButton;

  public GameObject gangButton;

  public GameObject tingButton;

  public GameObject chiButton;

  public static Listenbutton instance;

  public event EventHandler pengbuttonOn;
  public event EventHandler huButtonOn;
  public event EventHandler gangButtonOn;
  public event EventHandler tingButtonOn;
  public event EventHandler passButtonOn;
  public event EventHandler chiButtonOn;
  public event EventHandler AIreClose;

  private void Awake()
  {
    instance = this;
  }

  /// <summary>
  /// Every choice also shows pass. Any other value shows nothing.
  /// </summary>
  public void openButton(buttonOf4 k)
  {
    switch (k)
    {
      case buttonOf4.huButton:
        huButton.SetActive(value: true);
        passButton.SetActive(value: true);
        break;
      case buttonOf4.gangButton:
        gangButton.SetActive(value: true);
        passButton.SetActive(value: true);
        break;
      case buttonOf4.pengButton:
        pengButton.SetActive(value: true);
        passButton.SetActive(value: true);
        break;
      case buttonOf4.tingButton:
        tingButton.SetActive(value: true);
        passButton.SetActive(value: true);
        break;
      case buttonOf4.chiButton:
        chiButton.SetActive(value: true);
        passButton.SetActive(value: true);
        break;
    }
  }

  public void closeAll()
  {
    huButton.transform.parent.gameObject.SetActive(value: false);
    huButton.SetActive(value: false);
    passButton.SetActive(value: false);
    gangButton.SetActive(value: false);
    pengButton.SetActive(value: false);
    tingButton.SetActive(value: false);
    chiButton.SetActive(value: false);
    huButton.transform.parent.gameObject.SetActive(value: true);
  }

  private IEnumerator huOn()
  {
    // Ends at once unless player 0 has already won. Otherwise it sets shielding and raises
    // huButtonOn after 0.5 s.
    if (!BoardControl.players[0].HuEd)
    {
      yield break;
    }
    UIManager.instance.shielding = true;
    yield return new WaitForSeconds(0.5f);
    huButtonOn(this, EventArgs.Empty);
  }

  public bool onNotCloseButton()
  {
    return false;
  }

  /// <summary>
  /// Prefers hu over pass. It sets shielding and returns true only when one of the two events was
  /// raised, and false when neither button is visible.
  /// </summary>
  public bool ChoosePassButton()
  {
    if (huButton.activeSelf)
    {
      UIManager.instance.shielding = true;
      huButtonOn(this, EventArgs.Empty);
      return true;
    }
    if (passButton.activeSelf)
    {
      UIManager.instance.shielding = true;
      passButtonOn(this, EventArgs.Empty);
      return true;
    }
    return false;
  }

  public void onPassButton()
  {
    AIreClose(this, EventArgs.Empty);
    passButtonOn(this, EventArgs.Empty);
  }

  public void onPengButton()
  {
    AIreClose(this, EventArgs.Empty);
    pengbuttonOn(this, EventArgs.Empty);
  }

  public void onGangButton()
  {
    AIreClose(this, EventArgs.Empty);
    gangButtonOn(this, EventArgs.Empty);
  }

  public void onHuButton()
  {
    AIreClose(this, EventArgs.Empty);
    huButtonOn(this, EventArgs.Empty);
  }

  /// <summary>
  /// Raises the chi event, chiButtonOn.
  /// </summary>
  public void onChiButton()
  {
    AIreClose(this, EventArgs.Empty);
    chiButtonOn(this, EventArgs.Empty);
  }

  public void onTingButton()
  {
    AIreClose(this, EventArgs.Empty);
    tingButtonOn(this, EventArgs.Empty);
  }

  /// <summary>
  /// Fills slots from poin[5] downward in the fixed order pass, peng, chi, gang, ting, hu, skipping
  /// hidden buttons. For example, pass, peng and hu visible go to poin[5], poin[4] and poin[3].
  /// poin needs at least six entries.
  /// </summary>
  private void Update()
  {
    int num = 5;
    if (passButton.activeSelf)
    {
      passButton.transform.position = poin[num].transform.position;
      num--;
    }
    if (pengButton.activeSelf)
    {
      pengButton.transform.position = poin[num].transform.position;
      num--;
    }
    if (chiButton.activeSelf)
    {
      chiButton.transform.position = poin[num].transform.position;
      num--;
    }
    if (gangButton.activeSelf)
    {
      gangButton.transform.position = poin[num].transform.position;
      num--;
    }
    if (tingButton.activeSelf)
    {
      tingButton.transform.position = poin[num].transform.position;
      num--;
    }
    if (huButton.activeSelf)
    {
      huButton.transform.position = poin[num].transform.position;
      num--;
    }
  }
}
