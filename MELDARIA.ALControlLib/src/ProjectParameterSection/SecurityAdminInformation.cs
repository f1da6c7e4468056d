/*
 * Stores the administrator password and derives its length, treating a missing password as length
 * zero.
 */
using System;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
   //--------------------------------------------------------------------------------
   public sealed class SecurityAdminInformation
   {
      private const UInt16 PASSWORD_LENGTH_DEFAULT = 0;

      public UInt16 password_length
      {
          get
          {
              try
              {
                  // A null password throws NullReferenceException, which the catch turns into 0;
                  // ProjectEntity.IsAuthrityPasswordSet depends on this to treat null as not set.
                  return (ushort)password.Length;
              }
              catch
              {
                  return 0;
              }
        }
      }

      //----------------------------------------------------------------- パスワード
      private const String PASSWORD_DEFAULT = "";

      public String password
      {
          get;
          set;
      }

      //--------------------------------------------------------------------------------
      public SecurityAdminInformation()
      {
         SetDefault();
      }

      /// <summary>
      /// パラメータクラスをコピーする
      /// </summary>
      /// <param name="parameterClass">自クラスコピー先</param>
      /// <returns>真：コピー成功</returns>
      public Boolean Copy(SecurityAdminInformation parameterClass)
      {
         if (parameterClass == null)
            return false;

         // Only the password reference is taken over from the source; the return value is false
         // only for a null source.
         password = parameterClass.password;

         return true;
      }

      //--------------------------------------------------------------------------------
      public void SetDefault()
      {
          password = PASSWORD_DEFAULT;
      }
   }
}
