/*
 * The login scene's register panel. The login screen's guest prompt tells it, by SetGuestReg,
 * whether the registration is to turn the stored guest account into the new account.
 */
using UnityEngine;

public class FKBY_Register : MonoBehaviour
{
    private bool isGuestReg;

    /// <summary>True: the registration binds the stored guest account (GuestUserId) to the new account.</summary>
    public void SetGuestReg(bool isGuestReg)
    {
        this.isGuestReg = isGuestReg;
    }
}
