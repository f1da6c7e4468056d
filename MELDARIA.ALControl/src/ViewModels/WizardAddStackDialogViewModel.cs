/*
 * Drives a wizard that adds a stack: one page takes the stack name and a later page takes up to
 * four speaker names. OnLoaded fills StackName from ModelFacade.GetNewStackName. IsNextEnabled and
 * IsFinishEnabled enable the page buttons through IsValid, and OnValidate adds a duplicate check
 * of the speaker names on top of the base validation, using ModelFacade.CheckDuplicateName.
 * Whether one name is a duplicate depends on all the others, so each name setter also notifies the
 * other three. AddStack passes the first SpeakerCount names to ModelFacade.AddNewStack, then finds
 * the new stack by name, publishes StackAddedEvent and selects it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using MELDARIA.ALControl.DataAnnotation;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WpfLib.Linq;

namespace MELDARIA.ALControl.ViewModels
{
    internal sealed class WizardAddStackDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// スピーカー指定可能範囲の定義
        /// </summary>
        [Flags]
        private enum Speakers : int
        {
            /// <summary>
            /// スピーカー指定なし
            /// </summary>
            None = 0,
            /// <summary>
            /// メインのスピーカーを指定
            /// </summary>
            Main = 1,
            /// <summary>
            /// サブ1のスピーカーを指定
            /// </summary>
            Sub1 = 2,
            /// <summary>
            /// サブ2のスピーカーを指定
            /// </summary>
            Sub2 = 4,
            /// <summary>
            /// サブ3のスピーカーを指定
            /// </summary>
            Sub3 = 8
        }

        /// <summary>
        /// Stays null until OnLoaded assigns the suggested name.
        /// </summary>
        private String _stackName;

        /// <summary>
        /// One speaker by default; the names below are the default for each of the four slots.
        /// </summary>
        private int _speakerCount = 1;
        private string _mainName = UIResources.ItemSpeaker1;
        private string _sub1Name = UIResources.ItemSpeaker2;
        private string _sub2Name = UIResources.ItemSpeaker3;
        private string _sub3Name = UIResources.ItemSpeaker4;

        /// <summary>
        /// 取得・設定されたスタック名を取得・設定します。
        /// </summary>
        [Required(ErrorMessageResourceName = "ErrorStackNameNeeded", ErrorMessageResourceType = typeof(MessageResources))]
        [StackNameDuplication(ErrorMessageResourceName = "ErrorStackNameDuplicated", ErrorMessageResourceType = typeof(MessageResources))]
        public String StackName
        {
            get
            {
                return _stackName;
            }
            set
            {
                if (_stackName == value)
                {
                    return;
                }

                _stackName = value;
                RaisePropertyChanged(() => StackName);
                // IsNextEnabled and PrefixStackName are derived from the name, so they are
                // refreshed along with it.
                RaisePropertyChanged(() => IsNextEnabled);
                RaisePropertyChanged(() => PrefixStackName);
            }
        }

        /// <summary>
        /// 取得・設定された採用スピーカー数を取得・設定します。
        /// </summary>
        public int SpeakerCount
        {
            get
            {
                return _speakerCount;
            }
            set
            {
                if (_speakerCount == value)
                {
                    return;
                }

                // Only SpeakerCount itself is notified; IsFinishEnabled is refreshed later, for
                // example by OnWizard2Shown.
                _speakerCount = value;
                RaisePropertyChanged(() => SpeakerCount);
            }
        }

        /// <summary>
        /// 接頭に「スタック名＋_」を付けた文字列を取得・設定します。
        /// </summary>
        public string PrefixStackName
        {
            get
            {
                // A null name gives just "_", because string concatenation treats null as empty.
                return _stackName + "_";
            }
        }

        /// <summary>
        /// 次へボタンが押せるか否かを取得・設定します。
        /// </summary>
        public bool IsNextEnabled
        {
            get
            {
                // Only StackName is checked here, against its required and duplication attributes.
                return this.IsValid(() => StackName);
            }
        }

        /// <summary>
        /// メインのスピーカー名を取得・設定します。
        /// </summary>
        [Required(ErrorMessageResourceName = "ErrorSpeakerNameNeeded", ErrorMessageResourceType = typeof(MessageResources))]
        public string MainName
        {
            get
            {
                return _mainName;
            }
            set
            {
                if (_mainName == value)
                {
                    return;
                }

                _mainName = value;
                RaisePropertyChanged(() => MainName);
                RaisePropertyChanged(() => IsFinishEnabled);
                // The other names are notified because this change can create or remove a
                // duplicate among them, which changes their validation results.
                RaisePropertyChanged(() => Sub1Name);
                RaisePropertyChanged(() => Sub2Name);
                RaisePropertyChanged(() => Sub3Name);
            }
        }

        /// <summary>
        /// サブ1のスピーカー名を取得・設定します。
        /// </summary>
        [Required(ErrorMessageResourceName = "ErrorSpeakerNameNeeded", ErrorMessageResourceType = typeof(MessageResources))]
        public string Sub1Name
        {
            get
            {
                return _sub1Name;
            }
            set
            {
                if (_sub1Name == value)
                {
                    return;
                }

                _sub1Name = value;
                RaisePropertyChanged(() => Sub1Name);
                RaisePropertyChanged(() => IsFinishEnabled);
                RaisePropertyChanged(() => MainName);
                RaisePropertyChanged(() => Sub2Name);
                RaisePropertyChanged(() => Sub3Name);
            }
        }

        /// <summary>
        /// サブ2のスピーカー名を取得・設定します。
        /// </summary>
        [Required(ErrorMessageResourceName = "ErrorSpeakerNameNeeded", ErrorMessageResourceType = typeof(MessageResources))]
        public string Sub2Name
        {
            get
            {
                return _sub2Name;
            }
            set
            {
                if (_sub2Name == value)
                {
                    return;
                }

                _sub2Name = value;
                RaisePropertyChanged(() => Sub2Name);
                RaisePropertyChanged(() => IsFinishEnabled);
                RaisePropertyChanged(() => MainName);
                RaisePropertyChanged(() => Sub1Name);
                RaisePropertyChanged(() => Sub3Name);
            }
        }

        /// <summary>
        /// サブ3のスピーカー名を取得・設定します。
        /// </summary>
        [Required(ErrorMessageResourceName = "ErrorSpeakerNameNeeded", ErrorMessageResourceType = typeof(MessageResources))]
        public string Sub3Name
        {
            get
            {
                return _sub3Name;
            }
            set
            {
                if (_sub3Name == value)
                {
                    return;
                }

                _sub3Name = value;
                RaisePropertyChanged(() => Sub3Name);
                RaisePropertyChanged(() => IsFinishEnabled);
                RaisePropertyChanged(() => MainName);
                RaisePropertyChanged(() => Sub1Name);
                RaisePropertyChanged(() => Sub2Name);
            }
        }

        /// <summary>
        /// OKボタンが押せるか否かを取得・設定します。
        /// </summary>
        public bool IsFinishEnabled
        {
            // For example, with SpeakerCount 2 only MainName and Sub1Name have to be valid, and
            // Sub2Name and Sub3Name may be empty.
            get
            {
                // Only the names within SpeakerCount are validated. Unused slots are ignored.
                return
                    this.IsValid(() => MainName) &&
                    (SpeakerCount < 2 || this.IsValid(() => Sub1Name)) &&
                    (SpeakerCount < 3 || this.IsValid(() => Sub2Name)) &&
                    (SpeakerCount < 4 || this.IsValid(() => Sub3Name));
            }
        }

        public void OnWizard2Shown()
        {
            // Notifies every name and IsFinishEnabled, so the speaker page revalidates with the
            // SpeakerCount chosen before it was shown.
            RaisePropertyChanged(() => MainName);
            RaisePropertyChanged(() => Sub1Name);
            RaisePropertyChanged(() => Sub2Name);
            RaisePropertyChanged(() => Sub3Name);
            RaisePropertyChanged(() => IsFinishEnabled);
        }

        /// <summary>
        /// 指定したプロパティ名のプロパティの値を検証します。
        /// </summary>
        /// <param name="propertyName">値を検証するプロパティがら</param>
        /// <returns>エラー発生なしのときは空文字列、エラー発生ありのときはエラーメッセージ</returns>
        public sealed override string OnValidate(String propertyName)
        {
            // Errors from the base validation win; the duplicate check runs only when the value
            // passes them.
            string message = base.OnValidate(propertyName);
            if (!String.IsNullOrEmpty(message))
            {
                return message;
            }

            // GetProperty returns null for an unknown name, so propertyName must name a public
            // property of this class.
            System.Reflection.PropertyInfo property = GetType().GetProperty(propertyName);
            if (!property.CanRead)
            {
                // A property without a getter is not checked for duplicates.
                return String.Empty;
            }

            object value = property.GetValue(this, null);

            message = GetSpeakerDuplicateError(propertyName);
            if (!string.IsNullOrEmpty(message))
            {
                return message;
            }

            return message;
        }

        public void AddStack()
        {
            // Only the first SpeakerCount names are used, in slot order.
            string[] speakerNames = GetSpeakerNames();

            // スタックを新規追加
            ModelFacade.AddNewStack(StackName, speakerNames);

            var stacks = ModelFacade.StackEntities;
            if (stacks != null)
            {
                // The new stack is found by name; if nothing matches, no event is published and
                // nothing is selected.
                StackEntity newStack = stacks.SingleOrDefault(item => item != null && item.Name == StackName);
                if (newStack != null)
                {
                    // The event is published before the stack is marked as selected.
                    GetEvent<StackAddedEvent>().Publish(newStack);
                    newStack.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Viewの読み込み時処理を行います。
        /// 新規スタック名を取得します。
        /// </summary>
        protected sealed override void OnLoaded()
        {
            base.OnLoaded();

            // Assigning through the property refreshes IsNextEnabled and PrefixStackName for the
            // suggested name.
            StackName = ModelFacade.GetNewStackName();
        }

        private string GetSpeakerDuplicateError(String propertyName)
        {
            // An empty result means this property has no duplicate error.
            string message = string.Empty;

            string[] speakerNames = GetSpeakerNames();
            // The result is read as Speakers flags, one bit per slot; for example, 3 (Main|Sub1)
            // marks MainName and Sub1Name but not Sub2Name.
            Speakers dup = (Speakers)ModelFacade.CheckDuplicateName(speakerNames);

            // A name gets the error only when its own flag is set, so only the duplicated fields
            // show the message.
            if (propertyName == LinqUtility.GetMemberName(() => MainName) && dup.HasFlag(Speakers.Main) ||
                propertyName == LinqUtility.GetMemberName(() => Sub1Name) && dup.HasFlag(Speakers.Sub1) ||
                propertyName == LinqUtility.GetMemberName(() => Sub2Name) && dup.HasFlag(Speakers.Sub2) ||
                propertyName == LinqUtility.GetMemberName(() => Sub3Name) && dup.HasFlag(Speakers.Sub3))
            {
                message = MessageResources.ErrorSpeakerNameDuplicated;
            }

            return message;
        }

        /// <summary>
        /// Take(SpeakerCount) keeps only the slots in use; for example, a count of 3 gives Main,
        /// Sub1 and Sub2, and a count above 4 still gives all four names.
        /// </summary>
        private string[] GetSpeakerNames()
        {
            // スピーカー名の配列を作成
            return new string[] { MainName, Sub1Name, Sub2Name, Sub3Name }.Take(SpeakerCount).ToArray();
        }
    }
}
