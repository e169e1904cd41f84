using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MelmeTor.Model
{
    /// <summary>
    /// A selection among texts, read and set by index (Value) or by text (ValueStr).
    /// </summary>
    public interface IChooser : INotifyPropertyChanged
    {
        int Value { get; set; }
        string ValueStr { get; set; }
        ObservableCollection<string> Items { get; }
        bool IsReadOnly { get; }
        Annotation Annotation { get; set; }
    }
}
