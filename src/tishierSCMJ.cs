using UnityEngine;

/*
 * The listener component the ting hint strip (SCMJtishi.listen) is wired to in the table view.
 * Nothing in the code calls a member of it, so it carries none.
 */
public class tishierSCMJ : MonoBehaviour
{
}
