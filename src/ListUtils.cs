/*
 * Helpers for tile lists kept in int arrays, where buf[0] holds the count and the tiles sit in
 * buf[1..count], plus tile code lookups and conversions. Insert, append and delete keep the count
 * in step.
 */
using UnityEngine;

public class ListUtils
{
	private static int[] serverValues = new int[] { 11, 12, 13, 14, 15, 16, 17, 18, 19, 21, 22, 23, 24, 25, 26, 27, 28, 29, 31, 32, 33, 34, 35, 36, 37, 38, 39 };

	/// <summary>
	/// Codes below 20 are TONG, 20–29 are TIAO, 30–39 are WAN, and anything outside 0–39 is
	/// invalid; for example, 27 gives TIAO.
	/// </summary>
	public static PAITYPE GetCardType(int nCard)
	{
		if (nCard < 0 || nCard >= 40)
			return PAITYPE.PAI_TYPE_INVALID;

		if (nCard < 20)
			return PAITYPE.TONG;
		else if (nCard < 30)
			return PAITYPE.TIAO;
		else if (nCard < 40)
			return PAITYPE.WAN;
		else
			return PAITYPE.DRAGON;
	}

	/// <summary>
	/// Keeps ascending order by finding the first tile greater than card and shifting the rest
	/// right; for 13,15, inserting 14 stops at slot 2, moves 15 to slot 3, and the count becomes 3.
	/// </summary>
	public static void ListInsert(int[] buf, int card)
	{
		if (buf[0] == 0) {
			buf[++buf[0]] = card;
		} else {
			int i;
			for (i = 1; i <= buf[0]; i++) {
				if (buf[i] > card) {
					break;
				}
			}
			if (i == (buf[0] + 1)) {
				buf[i] = card;
			} else if (i <= buf[0]) {
				for (int j = buf[0]; j >= i; j--) {
					buf[j + 1] = buf[j];
				}
				buf[i] = card;
			} else {
				return;
			}
			buf[0]++;		
		}
	}

	public static void ListAppend(int[] buf, int card)
	{
		buf[++buf[0]] = card;
	}

	/// <summary>
	/// Removes only the first match and shifts later tiles left; a missing card leaves buf
	/// unchanged.
	/// </summary>
	public static void ListDelete(int[] buf, int card)
	{
		bool bInList = false;
		if (buf[0] == 0)
			return;
		int i;
		for (i = 1; i <= buf[0]; i++) {
			if (card == buf[i]) {
				bInList = true;
				break;
			}
		}
		if (!bInList)
			return;
		for (; i <= buf[0]; i++) {
			buf[i] = buf[i + 1];
		}
		buf[0]--;
	}

	/// <summary>
	/// Returns how many copies are present, not a position.
	/// </summary>
	public static int ListFind(int[] buf, int card)
	{
		int nTile = 0;
		for (int i = 1; i <= buf[0]; i++)
			if (buf[i] == card) {
				nTile ++;
			}
		return nTile;
	}

	/// <summary>
	/// Sorts buf[0..n-1] with no count header; last marks the final swap so the already sorted tail
	/// is skipped.
	/// </summary>
	public static void ListSort(int[] buf, int n)
	{
		int i, last;
		for (int j = n - 1; j > 0; j = last) {
			last = 0;
			for (i = 0; i < j; ++i) {
				if (buf[i] > buf[(i + 1)]) {
					int k = buf[i];
					buf[i] = buf[(i + 1)];
					buf[(i + 1)] = k;
					last = i;
				}
			}
		}
	}

	public static int GetCardValue(int card)
	{
		return card % 10;
	}

	public static int GetServerValue(int card)
	{
		return serverValues[card];
	}

	/// <summary>
	/// 21–29 become 11–19, 11–19 become 21–29, 1–9 become 31–39, and anything else gives -1.
	/// GetOldCard reverses this, for example 5 to 35 and back.
	/// </summary>
	public static int GetNewCard(int card)
	{
		int newCard = -1;
		if (card >= 21 && card <= 29)
			newCard = card - 10;
		if (card >= 11 && card <= 19)
			newCard = card + 10;
		if (card >= 1 && card <= 9)
			newCard = card + 30;
		return newCard;
	}

	public static int GetOldCard(int card)
	{
		int oldCard = -1;
		if (card >= 11 && card <= 19)
			oldCard = card + 10;
		if (card >= 21 && card <= 29)
			oldCard = card - 10;
		if (card >= 31 && card <= 39)
			oldCard = card - 30;
		return oldCard;
	}

	public static string GetCardString(int nCard)
	{
		int value = GetCardValue(nCard);
		PAITYPE nType = GetCardType(nCard);
		string result = string.Empty;
		if (nType == PAITYPE.WAN)
			result = string.Format("{0} wan", value);
		if (nType == PAITYPE.TIAO)
			result = string.Format("{0} tiao", value);
		if (nType == PAITYPE.TONG)
			result = string.Format("{0} tong", value);
		return result;
	}

	public static int FindMin(int b1,int b2){
		return b1 < b2 ? b1 : b2;
	}

	public static int FindMax(int b1,int b2){
		return  b1 > b2 ? b1 : b2;
	}
}
