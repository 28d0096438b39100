/*
 * Holds the bindable state of a chart page. It keeps a start and an end moment, each split into a
 * date plus separate hour, minute and second integers. It also holds two selected-index fields,
 * the legend and title flags, a light or dark layout, the chart data and a header setting. Every
 * setter raises PropertyChanged. Some setters also announce properties derived from them:
 * DarkLayout updates Foreground and Background, ChartData updates IsChartVisible and
 * IsDataNullWorning, and ShowType writes SubTitle.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Entity;
using ProjectBalance31.Models;

namespace ProjectBalance31.ViewModels
{
    public class Page_ChartsViewModel : INotifyPropertyChanged
    {
        public Page_ChartsViewModel()
        {
        }

        private object selectedItem;
        public object SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; OnPropertyChanged("SelectedItem"); }
        }

        /// <summary>
        /// The legend and title start visible, while the other flags use their defaults.
        /// </summary>
        private bool isLegendVisible = true;
        public bool IsLegendVisible
        {
            get { return isLegendVisible; }
            set { isLegendVisible = value; OnPropertyChanged("IsLegendVisible"); }
        }

        private bool isTitleVisible = true;
        public bool IsTitleVisible
        {
            get { return isTitleVisible; }
            set { isTitleVisible = value; OnPropertyChanged("IsTitleVisible"); }
        }

        /// <summary>
        /// Only the date part is held here, and the time of day lives in the three integer fields
        /// that follow. The setters do not check ranges, so combining the parts, and rejecting
        /// something like hour 25, is left to the code that reads them.
        /// </summary>
        private DateTime _dtDayStart;
        public DateTime DtDayStart
        {
            get { return _dtDayStart; }
            set { _dtDayStart = value; OnPropertyChanged("DtDayStart"); }
        }

        private int _dtHourStart;
        public int DtHourStart
        {
            get { return _dtHourStart; }
            set { _dtHourStart = value; OnPropertyChanged("DtHourStart"); }
        }

        private int _dtMinuteStart;
        public int DtMinuteStart
        {
            get { return _dtMinuteStart; }
            set { _dtMinuteStart = value; OnPropertyChanged("DtMinuteStart"); }
        }

        private int _dtSecondStart;
        public int DtSecondStart
        {
            get { return _dtSecondStart; }
            set { _dtSecondStart = value; OnPropertyChanged("DtSecondStart"); }
        }

        private DateTime _dtDayEnd;
        public DateTime DtDayEnd
        {
            get { return _dtDayEnd; }
            set { _dtDayEnd = value; OnPropertyChanged("DtDayEnd"); }
        }

        private int _dtHourEnd;
        public int DtHourEnd
        {
            get { return _dtHourEnd; }
            set { _dtHourEnd = value; OnPropertyChanged("DtHourEnd"); }
        }

        private int _dtMinuteEnd;
        public int DtMinuteEnd
        {
            get { return _dtMinuteEnd; }
            set { _dtMinuteEnd = value; OnPropertyChanged("DtMinuteEnd"); }
        }

        private int _dtSecondEnd;
        public int DtSecondEnd
        {
            get { return _dtSecondEnd; }
            set { _dtSecondEnd = value; OnPropertyChanged("DtSecondEnd"); }
        }

        private int _recordTypeSelectedIndex;
        public int RecordTypeSelectedIndex
        {
            get { return _recordTypeSelectedIndex; }
            set { _recordTypeSelectedIndex = value; OnPropertyChanged("RecordTypeSelectedIndex"); }
        }

        private int _groupBySelectedIndex;
        public int GroupBySelectedIndex
        {
            get { return _groupBySelectedIndex; }
            set { _groupBySelectedIndex = value; OnPropertyChanged("GroupBySelectedIndex"); }
        }

        /// <summary>
        /// Foreground and Background are computed from this flag and have no setters of their own,
        /// so the setter raises their change events by hand. Without that, bound colors would not
        /// switch.
        /// </summary>
        private bool darkLayout = false;
        public bool DarkLayout
        {
            get { return darkLayout; }
            set { darkLayout = value; OnPropertyChanged("DarkLayout"); OnPropertyChanged("Foreground"); OnPropertyChanged("Background"); }
        }

        public string Foreground
        {
            get
            {
                // Returns ARGB hex strings: light text on dark when DarkLayout is true, dark text
                // on light otherwise.
                return darkLayout ? "#FFEEEEEE" : "#FF666666";
            }
        }

        public string Background
        {
            get
            {
                return darkLayout ? "#FF333333" : "#FFF9F9F9";
            }
        }

        private ObservableCollection<ChartingItem> _chartData;
        public ObservableCollection<ChartingItem> ChartData
        {
            get { return _chartData; }
            // The two visibility flags are only re-announced when the whole collection is
            // replaced. Adding to or removing from the same collection does not raise them.
            set { _chartData = value; OnPropertyChanged("ChartData"); OnPropertyChanged("IsChartVisible"); OnPropertyChanged("IsDataNullWorning"); }
        }

        /// <summary>
        /// 表头配置
        /// </summary>
        private DataGridHead_Record _headerSetting = null;
        public DataGridHead_Record HeaderSetting
        {
            get { return _headerSetting; }
            set { _headerSetting = value; OnPropertyChanged("HeaderSetting"); }
        }

        private int _showType = 0;
        public int ShowType
        {
            get { return _showType; }
            // A value of 0 selects the net-weight subtitle, and any other value, for example 1 or
            // -1, selects the amount subtitle. Both keys must exist in the application resources,
            // because ToString is called on what the lookup returns. SubTitle raises its own
            // change before ShowType does.
            set
            {
                _showType = value;
                if( _showType==0)
                {
                    SubTitle = App.Current.Resources["winCharts_ChartSubTitle_NetWeight"].ToString();
                }
                else
                {
                    SubTitle = App.Current.Resources["winCharts_ChartSubTitle_Amount"].ToString(); 
                }
                OnPropertyChanged("ShowType"); 
            }
        }

        private string _subTitle;
        public string SubTitle
        {
            get { return _subTitle; }
            set { _subTitle = value; OnPropertyChanged("SubTitle"); }
        }

        public bool IsChartVisible
        {
            // A null collection gives false, an empty collection gives false, and a collection of
            // 3 items gives true.
            get { return (ChartData!=null)? ChartData.Count > 0 : false; }
        }

        public bool IsDataNullWorning
        {
            // Always the opposite of IsChartVisible, so exactly one of the chart and the no-data
            // notice is meant to show.
            get { return !IsChartVisible; }
        }

        public string ToolTipFormat
        {
            get
            {
                // A composite format string that uses arguments 0, 1 and 3, leaving out 2. {3:P2}
                // prints a fraction as a percentage with two decimals, so 0.1234 becomes about
                // 12.34 % depending on culture.
                return "{0} : {1} ({3:P2})";
            }
        }
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raises the event only when a handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
