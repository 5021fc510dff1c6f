using System;

//! @file
//! @brief 열거형 확장 클래스 파일

//! @brief 열거형 확장 클래스
//! @details 열거형(Enum) 데이터 필드에 특별한 정보를 첨가할 수 있는 기능을 제공
public static class EnumExtensions
{
    //! @brief 열거형 데이터 ToString 기능 확장
    //! @param en : 확장시키고 싶은 이넘 객체
    public static string GetDescription(Enum en)
    {
        System.Type type = en.GetType();

        // A value with no member of that name, such as combined flags, finds nothing and falls
        // back to ToString below.
        System.Reflection.MemberInfo[] memInfo = type.GetMember(en.ToString());
        if (memInfo != null && memInfo.Length > 0)
        {
            object[] attrs = memInfo[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            if (attrs != null && attrs.Length > 0)
                return ((System.ComponentModel.DescriptionAttribute)attrs[0]).Description;
        }

        return en.ToString();
    }

    //! @brief Logs an initial that no member of the enum's type matches
    //! @param initial : the initial read from the table
    public static void printError(this Enum e, string initial)
    {
        UnityEngine.Debug.LogError(string.Format("{0}: unknown initial '{1}'", e.GetType().Name, initial));
    }
}
