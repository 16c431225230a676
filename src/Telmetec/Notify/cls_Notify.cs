/*
 * Holds a single bool or string value that observers such as data bindings can watch. Setting
 * Value to something different raises PropertyChanging with the name "Value", stores the new
 * value, then raises PropertyChanged; setting an equal value raises nothing. Both classes keep
 * their handlers in private delegate fields. They add and remove subscribers with a
 * compare-exchange loop instead of a lock, so concurrent subscribes and unsubscribes do not lose
 * each other's changes.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace Telmetec.Notify {
  /// <summary>
  /// Observable bool; the constructor sets the start value without raising any event.
  /// </summary>
  public class cls_Notify_Bool : INotifyPropertyChanging, INotifyPropertyChanged {
    private bool _Value;
    private PropertyChangingEventHandler _PropertyChanging;
    private PropertyChangedEventHandler _PropertyChanged;

    public cls_Notify_Bool(bool this_Value = false) {
      _Value = this_Value;
    } //Default constructor

    public bool Value {
      get {
        return _Value;
      } 
      set {
        // Only a real change notifies. The order is Changing, store, Changed, so Changing handlers
        // still read the old value and Changed handlers read the new one.
        if (_Value != value) {
          SendPropertyChanging("Value");
          _Value = value;
          SendPropertyChanged("Value");
        } //if
      } //set
    } //Value property

    private void SendPropertyChanging(string this_Property) {
      // Reads the field once into a local, so a handler removed on another thread between the null
      // check and the call cannot turn the invoked delegate into null.
      PropertyChangingEventHandler handler = _PropertyChanging;
      if (handler != null) {
        handler.Invoke(this, new PropertyChangingEventArgs(this_Property));
      } //if
    } //method

    private void SendPropertyChanged(string this_Property) {
      PropertyChangedEventHandler handler = _PropertyChanged;
      if (handler != null) {
        handler.Invoke(this, new PropertyChangedEventArgs(this_Property));
      } //if
    } //method

    public event PropertyChangingEventHandler PropertyChanging {
      add {
        PropertyChangingEventHandler handler = _PropertyChanging;
        PropertyChangingEventHandler comparand;
        // Builds a new combined delegate from the snapshot and stores it only if the field still
        // holds that snapshot. If another thread changed the field meanwhile, CompareExchange
        // returns the newer delegate and the loop retries with it.
        do {
          comparand = handler;
          PropertyChangingEventHandler wert = (PropertyChangingEventHandler)Delegate.Combine(comparand, value);
          handler = Interlocked.CompareExchange<PropertyChangingEventHandler>(ref _PropertyChanging, wert, comparand);
        } while (handler != comparand);
      } //add property-changing

      remove {
        PropertyChangingEventHandler handler = _PropertyChanging;
        PropertyChangingEventHandler comparand;
        do {
          comparand = handler;
          // Same retry loop as add; removing a handler that was never added leaves the delegate
          // unchanged.
          PropertyChangingEventHandler wert = (PropertyChangingEventHandler)Delegate.Remove(comparand, value);
          handler = Interlocked.CompareExchange<PropertyChangingEventHandler>(ref _PropertyChanging, wert, comparand);
        } while (handler != comparand);
      } //remove property-changing
    } //PropertyChanging

    /// <summary>
    /// The PropertyChanged accessors repeat the same compare-exchange loop on _PropertyChanged.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged {
      add {
        PropertyChangedEventHandler handler = _PropertyChanged;
        PropertyChangedEventHandler comparand;
        do {
          comparand = handler;
          PropertyChangedEventHandler wert = (PropertyChangedEventHandler)Delegate.Combine(comparand, value);
          handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _PropertyChanged, wert, comparand);
        } while (handler != comparand);
      } //add property-changed

      remove {
        PropertyChangedEventHandler handler = _PropertyChanged;
        PropertyChangedEventHandler comparand;
        do {
          comparand = handler;
          PropertyChangedEventHandler wert = (PropertyChangedEventHandler)Delegate.Remove(comparand, value);
          handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _PropertyChanged, wert, comparand);
        } while (handler != comparand);
      } //remove property-changed
    } //PropertyChanged
  } //INotifyChanged_Bool


  /// <summary>
  /// Same pattern as cls_Notify_Bool for a string value, which may start as null.
  /// </summary>
  public class cls_Notify_String : INotifyPropertyChanging, INotifyPropertyChanged {
    private string _Value;
    private PropertyChangingEventHandler _PropertyChanging;
    private PropertyChangedEventHandler _PropertyChanged;

    public cls_Notify_String(string this_Value = null) {
      _Value = this_Value;
    } //Default constructor

    public string Value {
      get {
        return _Value;
      } 
      set {
        // String != compares contents, so assigning an equal string from another instance raises
        // no events, while changing null to any string, even an empty one, does.
        if (_Value != value) {
          SendPropertyChanging("Value");
          _Value = value;
          SendPropertyChanged("Value");
        } //if
      } //set
    } //Value property

    private void SendPropertyChanging(string this_Property) {
      PropertyChangingEventHandler handler = _PropertyChanging;
      if (handler != null) {
        handler.Invoke(this, new PropertyChangingEventArgs(this_Property));
      } //if
    } //method

    private void SendPropertyChanged(string this_Property) {
      PropertyChangedEventHandler handler = _PropertyChanged;
      if (handler != null) {
        handler.Invoke(this, new PropertyChangedEventArgs(this_Property));
      } //if
    } //method

    public event PropertyChangingEventHandler PropertyChanging {
      add {
        PropertyChangingEventHandler handler = _PropertyChanging;
        PropertyChangingEventHandler comparand;
        do {
          comparand = handler;
          PropertyChangingEventHandler wert = (PropertyChangingEventHandler)Delegate.Combine(comparand, value);
          handler = Interlocked.CompareExchange<PropertyChangingEventHandler>(ref _PropertyChanging, wert, comparand);
        } while (handler != comparand);
      } //add property-changing

      remove {
        PropertyChangingEventHandler handler = _PropertyChanging;
        PropertyChangingEventHandler comparand;
        do {
          comparand = handler;
          PropertyChangingEventHandler wert = (PropertyChangingEventHandler)Delegate.Remove(comparand, value);
          handler = Interlocked.CompareExchange<PropertyChangingEventHandler>(ref _PropertyChanging, wert, comparand);
        } while (handler != comparand);
      } //remove property-changing
    } //PropertyChanging

    public event PropertyChangedEventHandler PropertyChanged {
      add {
        PropertyChangedEventHandler handler = _PropertyChanged;
        PropertyChangedEventHandler comparand;
        do {
          comparand = handler;
          PropertyChangedEventHandler wert = (PropertyChangedEventHandler)Delegate.Combine(comparand, value);
          handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _PropertyChanged, wert, comparand);
        } while (handler != comparand);
      } //add property-changed

      remove {
        PropertyChangedEventHandler handler = _PropertyChanged;
        PropertyChangedEventHandler comparand;
        do {
          comparand = handler;
          PropertyChangedEventHandler wert = (PropertyChangedEventHandler)Delegate.Remove(comparand, value);
          handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _PropertyChanged, wert, comparand);
        } while (handler != comparand);
      } //remove property-changed
    } //PropertyChanged

  } //INotifyChanged_String
}
