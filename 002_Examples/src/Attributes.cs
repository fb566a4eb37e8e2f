/*
 * Turns four attribute scores into a message and records three gift choices in ObscuredPrefs.
 * My_Attitude_Message finds which attributes share the highest score and maps that set of leaders
 * to one of sixteen modes. For that mode it picks three skill phrases and stores keys Gift0 to
 * Gift2 as attribute indices. It then splices the skills into fixed fragments, each passed through
 * Fa.faConvert, and returns the result. Show puts that result into dText.
 */
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Attributes : MonoBehaviour
{
    public Text dText;

    public void Show(int courage,int sensofhumor, int intelligence, int artistic)
    {
        dText.text = My_Attitude_Message(courage, sensofhumor, intelligence, artistic);
    }
    public static  string My_Attitude_Message(int courage, int sensofhumor, int intelligence, int artistic)
    {
        // The arrays are parallel, indexed 0 courage, 1 sense of humor, 2 intelligence and 3
        // artistic; these same indices are the values later written to the Gift keys.
        int[] ints = new int[4];
        bool[] bool_s = new bool[4];
        string[] infos = new string[4];
        infos[0] = "Courage";
        infos[1] = "Sens Of Humor";
        infos[2] = "Intelligence";
        infos[3] = "Artistic";
        string my_info = string.Empty;
        int mode = 0;
        ints[0] = courage;
        ints[1] = sensofhumor;
        ints[2] = intelligence;
        ints[3] = artistic;
        // Mathf.Max gives the top score; ties are found below by comparing each score with it.
        int max = Mathf.Max(ints);
        my_info = "max is = " + max + "\n\n";
        for (int i = 0; i < ints.Length; i++)
        {
            // Every attribute tied at the maximum is flagged, but only when the maximum is above
            // zero. If all scores are zero or negative, no flag is set and mode stays 0.
            if (ints[i] == max && max > 0) bool_s[i] = true;
            my_info += bool_s[i] + "\t\t" + ints[i] + "\t\t" + infos[i] + "\n";
        }
        // Each of the 15 non-empty flag combinations gets its own mode. A single leader gives 1 to
        // 4, pairs give 5 to 9 and 11, three leaders give 12 to 15, and a four-way tie gives 10.
        // For example, scores 5, 5, 2, 0 flag courage and humor, giving mode 5.
        if (bool_s[0] == true && bool_s[1] == false && bool_s[2] == false && bool_s[3] == false) mode = 1;
        if (bool_s[0] == false && bool_s[1] == true && bool_s[2] == false && bool_s[3] == false) mode = 2;
        if (bool_s[0] == false && bool_s[1] == false && bool_s[2] == true && bool_s[3] == false) mode = 3;
        if (bool_s[0] == false && bool_s[1] == false && bool_s[2] == false && bool_s[3] == true) mode = 4;
        if (bool_s[0] == true && bool_s[1] == true && bool_s[2] == false && bool_s[3] == false) mode = 5;
        if (bool_s[0] == true && bool_s[1] == false && bool_s[2] == true && bool_s[3] == false) mode = 6;
        if (bool_s[0] == true && bool_s[1] == false && bool_s[2] == false && bool_s[3] == true) mode = 7;
        if (bool_s[0] == false && bool_s[1] == true && bool_s[2] == true && bool_s[3] == false) mode = 8;
        if (bool_s[0] == false && bool_s[1] == true && bool_s[2] == false && bool_s[3] == true) mode = 9;
        if (bool_s[0] == true && bool_s[1] == true && bool_s[2] == true && bool_s[3] == true) mode = 10;
        if (bool_s[0] == false && bool_s[1] == false && bool_s[2] == true && bool_s[3] == true) mode = 11;
        if (bool_s[0] == true && bool_s[1] == true && bool_s[2] == true && bool_s[3] == false) mode = 12;
        if (bool_s[0] == false && bool_s[1] == true && bool_s[2] == true && bool_s[3] == true) mode = 13;
        if (bool_s[0] == true && bool_s[1] == false && bool_s[2] == true && bool_s[3] == true) mode = 14;
        if (bool_s[0] == true && bool_s[1] == true && bool_s[2] == false && bool_s[3] == true) mode = 15;

        my_info += "\nMode is " + mode;
        string skill1 = string.Empty;
        string skill2 = string.Empty;
        string skill3 = string.Empty;
        switch (mode)
        {
            // Mode 0 writes no Gift keys, so any values stored earlier stay in place.
            case 0:
                skill1 = Fa.faConvert("تازه واردی");
                skill2 = Fa.faConvert("بی تجربگی");
                skill3 = Fa.faConvert("حماقت");
                break;
            // With a single leader, all three Gift keys get that attribute's index, here 0 for
            // courage.
            case 1:
                skill1 = Fa.faConvert("شجاعت");
                ObscuredPrefs.SetInt("Gift0", 0);
                skill2 = Fa.faConvert("بی باکی");
                ObscuredPrefs.SetInt("Gift1", 0);
                skill3 = Fa.faConvert("جرات بالا");
                ObscuredPrefs.SetInt("Gift2", 0);
                break;
            case 2:
                skill1 = Fa.faConvert("طنز خاصی");
                ObscuredPrefs.SetInt("Gift0", 1);
                skill2 = Fa.faConvert("شوخ طبعی");
                ObscuredPrefs.SetInt("Gift1", 1);
                skill3 = Fa.faConvert("بزله گویی");
                ObscuredPrefs.SetInt("Gift2", 1);
                break;
            case 3:
                skill1 = Fa.faConvert("نکته سنجی");
                ObscuredPrefs.SetInt("Gift0", 2);
                skill2 = Fa.faConvert("ذکاوت");
                ObscuredPrefs.SetInt("Gift1", 2);
                skill3 = Fa.faConvert("هوش بالای");
                ObscuredPrefs.SetInt("Gift2", 2);
                break;
            case 4:
                skill1 = Fa.faConvert("هنرمند");
                ObscuredPrefs.SetInt("Gift0", 3);
                skill2 = Fa.faConvert("مهارت بالا");
                ObscuredPrefs.SetInt("Gift1", 3);
                skill3 = Fa.faConvert("ظرافت");
                ObscuredPrefs.SetInt("Gift2", 3);
                break;
            // With two leaders, Gift0 gets one leader's index and Gift1 and Gift2 the other's,
            // giving 0, 1, 1 here. With three leaders, each key gets a different leader's index.
            case 5:
                skill1 = Fa.faConvert("شجاعت");
                ObscuredPrefs.SetInt("Gift0", 0);
                skill2 = Fa.faConvert("شوخ طبعی");
                ObscuredPrefs.SetInt("Gift1", 1);
                skill3 = Fa.faConvert("بزله گویی");
                ObscuredPrefs.SetInt("Gift2", 1);
                break;
            case 6:
                skill1 = Fa.faConvert("شجاعت");
                ObscuredPrefs.SetInt("Gift0", 0);
                skill2 = Fa.faConvert("ذکاوت");
                ObscuredPrefs.SetInt("Gift1", 2);
                skill3 = Fa.faConvert("هوش بالای");
                ObscuredPrefs.SetInt("Gift2", 2);
                break;
            case 7:
                skill1 = Fa.faConvert("شجاعت");
                ObscuredPrefs.SetInt("Gift0", 0);
                skill2 = Fa.faConvert("مهارت بالا");
                ObscuredPrefs.SetInt("Gift1", 3);
                skill3 = Fa.faConvert("ظرافت");
                ObscuredPrefs.SetInt("Gift2", 3);
                break;
            case 8:
                skill1 = Fa.faConvert("طنز خاصی");
                skill2 = Fa.faConvert("ذکاوت");
                skill3 = Fa.faConvert("هوش بالای");
                ObscuredPrefs.SetInt("Gift0", 1);
                ObscuredPrefs.SetInt("Gift1", 2);
                ObscuredPrefs.SetInt("Gift2", 2);
                break;
            case 9:
                skill1 = Fa.faConvert("طنز خاصی");
                skill2 = Fa.faConvert("مهارت بالا");
                skill3 = Fa.faConvert("ظرافت");
                ObscuredPrefs.SetInt("Gift0", 1);
                ObscuredPrefs.SetInt("Gift1", 3);
                ObscuredPrefs.SetInt("Gift2", 3);
                break;
            // For a four-way tie the stored gifts are 0, 1, 2, so artistic's index 3 is left out.
            case 10:
                skill1 = Fa.faConvert("روش خودش");
                skill2 = Fa.faConvert("بی نقص");
                skill3 = Fa.faConvert("تمامی ابعاد");
                ObscuredPrefs.SetInt("Gift0", 0);
                ObscuredPrefs.SetInt("Gift1", 1);
                ObscuredPrefs.SetInt("Gift2", 2);
                break;
            case 11:
                skill1 = Fa.faConvert("هنرمند");
                skill2 = Fa.faConvert("ذکاوت");
                skill3 = Fa.faConvert("هوش بالای");
                ObscuredPrefs.SetInt("Gift0", 3);
                ObscuredPrefs.SetInt("Gift1", 2);
                ObscuredPrefs.SetInt("Gift2", 2);
                break;
            case 12:
                skill1 = Fa.faConvert("شجاعت");
                ObscuredPrefs.SetInt("Gift0", 0);
                ObscuredPrefs.SetInt("Gift1", 1);
                ObscuredPrefs.SetInt("Gift2", 2);
                skill2 = Fa.faConvert("شوخ طبعی");
                skill3 = Fa.faConvert("هوش بالای");
                break;
            case 13:
                skill1 = Fa.faConvert("طنز خاصی");
                skill2 = Fa.faConvert("ذکاوت");
                skill3 = Fa.faConvert("ظرافت");
                ObscuredPrefs.SetInt("Gift0", 1);
                ObscuredPrefs.SetInt("Gift1", 2);
                ObscuredPrefs.SetInt("Gift2", 3);
                break;
            case 14:
                skill1 = Fa.faConvert("شجاعت");
                skill2 = Fa.faConvert("ذکاوت");
                skill3 = Fa.faConvert("ظرافت");
                ObscuredPrefs.SetInt("Gift0", 0);
                ObscuredPrefs.SetInt("Gift1", 2);
                ObscuredPrefs.SetInt("Gift2", 3);
                break;
            case 15:
                skill1 = Fa.faConvert("شجاعت");
                skill2 = Fa.faConvert("شوخ طبعی");
                skill3 = Fa.faConvert("ظرافت");
                ObscuredPrefs.SetInt("Gift0", 0);
                ObscuredPrefs.SetInt("Gift1", 1);
                ObscuredPrefs.SetInt("Gift2", 3);
                break;
        }

        // The result has three parts joined with no separator. Each part is two fragments around a
        // newline, with a skill phrase appended after the second. The third part also ends with
        // one more fragment after skill3.
        string Text = string.Empty;
        Text += Fa.faConvert("بتازگی فیلم جدیدی بر روی پرده سینماها است") + "\n" + Fa.faConvert(" بازی می کند.") + skill1;
        Text += Fa.faConvert(" که بازیگر آن نقش های اکشن را با ") + "\n" + Fa.faConvert(" او را ستودند") + skill2;
        Text += Fa.faConvert("اکثر منتقدان سینمایی ") + "\n" + Fa.faConvert(" شخصیتش لذت بردند") + skill3 + Fa.faConvert("و تماشاچیان از ");

        return Text;
    }
}
