/*
 * Holds six double values and raises PropertyChanged with the property's name each time a setter
 * runs, so bound views refresh. Notification fires even when the new value equals the old one.
 */
using System.ComponentModel;

namespace ToleranceFit
{
    internal class Rectangle : INotifyPropertyChanged
    {
        private double topK;
        private double heightK;
        private double topZ;
        private double heightZ;
        private double textK;
        private double textZ;

        /// <summary>
        /// Each event names its property by a string literal, and that literal must match the
        /// property name exactly for bindings to update.
        /// </summary>
        public double TopK { get => topK; set { topK = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TopK")); } }
        public double HeightK { get => heightK; set { heightK = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HeightK")); } }
        public double TopZ { get => topZ; set { topZ = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TopZ")); } }
        public double HeightZ { get => heightZ; set { heightZ = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HeightZ")); } }
        public double TextK { get => textK; set { textK = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TextK")); } }
        public double TextZ { get => textZ; set { textZ = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TextZ")); } }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
