/*
 * At startup, reads the installed UI culture name, falling back to "en-US" if the read throws or
 * yields an empty name, and then applies it. UpdateCulture reads the static Culture, so Culture
 * must be set before it is called. It picks the merged resource dictionary whose source path names
 * that culture, or the en-US one when none matches, and moves it to the end of the merged list. It
 * then sets the current thread's formatting and UI cultures. SetCulture saves Culture to user
 * settings and ignores any failure.
 */
using System;
using System.Linq;
using System.Windows;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;
using ToleranceFit.Properties;

namespace ToleranceFit
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static string Culture { get; set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            GetCulture();
        }

        private void GetCulture()
        {
            Culture = string.Empty;

            try
            {
                Culture = CultureInfo.InstalledUICulture.Name;
            }
            catch (Exception)
            {
            }

            // The invariant culture has an empty name, so it also falls back to en-US here.
            Culture = string.IsNullOrEmpty(Culture) ? "en-US" : Culture;

            UpdateCulture();
        }

        private void SetCulture()
        {
            try
            {
                Settings.Default.Culture = Culture;
                Settings.Default.Save();
            }
            catch (Exception)
            {
            }
        }

        public static void UpdateCulture()
        {
            var dictlist = new List<ResourceDictionary>();

            foreach (ResourceDictionary d in Current.Resources.MergedDictionaries)
            {
                dictlist.Add(d);
            }

            var requestedCulture = string.Format("Resources\\StringResource.{0}.xaml", Culture);
            var resourceDictionary = dictlist.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));

            if (resourceDictionary == null)
            {
                requestedCulture = "Resources\\StringResource.en-US.xaml";
                resourceDictionary = dictlist.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));
            }

            if (resourceDictionary != null)
            {
                // Removing and re-adding moves the dictionary to the end, and later merged
                // dictionaries win key lookups, so its strings override the others.
                Current.Resources.MergedDictionaries.Remove(resourceDictionary);
                Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }

            // CreateSpecificCulture turns a neutral name such as "en" into a specific culture,
            // which can be used for number and date formatting.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(Culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Culture);
        }
    }
}
