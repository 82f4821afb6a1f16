/*
 * Base for detail screens that show one entity of type T, chosen from the navigation parameter. It
 * also adds a command that opens an external app by iOS URL, store id and Android package name.
 */
using System;
using System.Linq;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.DL;
using Zaldenia.Core.ViewModels.Contracts;
using Vissengids.Core.BL.Contracts;
using Vissengids.Core.Commands;

namespace Vissengids.Core.ViewModels
{
    public abstract class DetailViewModel<T> : AppViewModel, IDetailViewModel<T> where T : BaseEntity, new()
    {
        public T CurrentItem { get; protected set; }
        public bool HasCurrentItem => CurrentItem != null;

        protected override void SetParameter(object parameter)
        {
            base.SetParameter(parameter);

            // An entity of type T is used as given. A string is treated as an Id and looked up in
            // the cache, leaving CurrentItem null (and HasCurrentItem false) when nothing matches.
            // Any other value, including null, throws.
            switch (parameter) {
                case T vm:
                    CurrentItem = vm;
                    break;
                case string v:
                    CurrentItem = Cache.GetItems<T>().FirstOrDefault(q => q.Id == v);
                    break;
                default:
                    throw new InvalidOperationException("No valid parameter");
            }
        }

        public ZaldeniaCommand C_OpenMijnVisMaat { get; protected set; }

        public string T_NoData { get; set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();
            C_OpenMijnVisMaat = new Command(o => InteractionController.OpenApp(this, Constants.iOSMijnVismaatUrl, "522384282", Constants.AndroidMijnVismaatPackageName));
        }
    }
}
