/*
 * Holds the query and result state of a payment history page. The start and end moments are each
 * split into a day plus separate hour, minute and second integers, and there are two filter
 * indexes, the list of PayHistoryItem rows and the selected row index. Every setter raises
 * PropertyChanged with its property name. Nothing here combines the parts into one DateTime,
 * checks their ranges (such as hour 0 to 23), or compares start with end.
 */
using Entity;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ProjectBalance31.ViewModels
{
    public class Page_PayDetailViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Until assigned, DtDayStart and DtDayEnd hold default(DateTime), because struct fields
        /// start at their default.
        /// </summary>
        private DateTime _dtDayStart;
        public DateTime DtDayStart
        {
            get { return _dtDayStart; }
            set
            {
                _dtDayStart = value;
                OnPropertyChanged("DtDayStart");
            }
        }
        /// <summary>
        /// The start parts are explicitly 0, and the end parts below get 0 from the int default.
        /// Both times therefore begin at 00:00:00 of their day.
        /// </summary>
        private int _dtHourStart = 0;
        public int DtHourStart
        {
            get { return _dtHourStart; }
            set
            {
                _dtHourStart = value;
                OnPropertyChanged("DtHourStart");
            }
        }
        private int _dtMinuteStart = 0;
        public int DtMinuteStart
        {
            get { return _dtMinuteStart; }
            set
            {
                _dtMinuteStart = value;
                OnPropertyChanged("DtMinuteStart");
            }
        }
        private int _dtSecondStart = 0;
        public int DtSecondStart
        {
            get { return _dtSecondStart; }
            set
            {
                _dtSecondStart = value;
                OnPropertyChanged("DtSecondStart");
            }
        }



        private DateTime _dtDayEnd;
        public DateTime DtDayEnd
        {
            get { return _dtDayEnd; }
            set
            {
                _dtDayEnd = value;
                OnPropertyChanged("DtDayEnd");
            }
        }
        private int _dtHourEnd;
        public int DtHourEnd
        {
            get { return _dtHourEnd; }
            set
            {
                _dtHourEnd = value;
                OnPropertyChanged("DtHourEnd");
            }
        }
        private int _dtMinuteEnd;
        public int DtMinuteEnd
        {
            get { return _dtMinuteEnd; }
            set
            {
                _dtMinuteEnd = value;
                OnPropertyChanged("DtMinuteEnd");
            }
        }
        private int _dtSecondEnd;
        public int DtSecondEnd
        {
            get { return _dtSecondEnd; }
            set
            {
                _dtSecondEnd = value;
                OnPropertyChanged("DtSecondEnd");
            }
        }
        /// <summary>
        /// Both filter indexes start at 0, the first option of the list each one selects in. What
        /// each index means depends on that list's order.
        /// </summary>
        private int _payResultTypeSelectedIndex = 0;
        public int PayResultTypeSelectedIndex
        {
            get { return _payResultTypeSelectedIndex; }
            set
            {
                _payResultTypeSelectedIndex = value;
                OnPropertyChanged("PayResultTypeSelectedIndex");
            }
        }
        private int _payTypeSelectedIndex = 0;
        public int PayTypeSelectedIndex
        {
            get { return _payTypeSelectedIndex; }
            set
            {
                _payTypeSelectedIndex = value;
                OnPropertyChanged("PayTypeSelectedIndex");
            }
        }
        /// <summary>
        /// Replacing the collection raises PropertyChanged. Row changes inside it are reported by
        /// ObservableCollection's own events.
        /// </summary>
        private ObservableCollection<PayHistoryItem> _lstRecord;
        public ObservableCollection<PayHistoryItem> LstRecord
        {
            get { return _lstRecord; }
            set
            {
                _lstRecord = value;
                OnPropertyChanged("LstRecord");
            }
        }

        /// <summary>
        /// Starts at 0 even while LstRecord is null or empty, so the index can point past the end
        /// of the list.
        /// </summary>
        private int _recordLineSelected = 0;
        public int RecordLineSelected
        {
            get { return _recordLineSelected; }
            set
            {
                _recordLineSelected = value;
                OnPropertyChanged("RecordLineSelected");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
