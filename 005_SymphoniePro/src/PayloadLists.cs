using System;
using System.Collections;
using System.Collections.Generic;
using Belmeto.Logger.Communication.SymphoniePro.Payload;
using static Belmeto.SymProCommon.Enums;

/// <summary>
/// The list form of a payload table. Writing an element through the indexer raises Changed, so
/// the owning payload packs the list back into its structure; Add, AddRange and Clear do not.
/// </summary>
internal class PayloadList : ArrayList
{
    public event ChangedEventHandler Changed;

    public PayloadList()
    {
    }

    public PayloadList(ICollection items)
        : base(items)
    {
    }

    public override object this[int index]
    {
        get { return base[index]; }
        set
        {
            base[index] = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Subscribes a handler to Changed.</summary>
    public void SubscribeChanged(ChangedEventHandler handler)
    {
        Changed += handler;
    }

    public static explicit operator PayloadList(List<bool> items)
    {
        return new PayloadList(items);
    }

    public static explicit operator PayloadList(List<SVAnalogMode> items)
    {
        return new PayloadList(items);
    }
}

/// <summary>
/// One channel-rate row: data point period (first word, s), sample rate (second word, ms),
/// statistics flag (high flag), raw sample flag (low flag) and the data type.
/// </summary>
internal class FlitRecord
{
    private ushort _firstWord;
    private ushort _secondWord;
    private bool _highFlag;
    private bool _lowFlag;
    private SVDataType _dataType;

    public ushort GetFirstWord() { return _firstWord; }
    public void SetFirstWord(ushort value) { _firstWord = value; OnChanged(); }
    public ushort GetSecondWord() { return _secondWord; }
    public void SetSecondWord(ushort value) { _secondWord = value; OnChanged(); }
    public bool GetHighFlag() { return _highFlag; }
    public void SetHighFlag(bool value) { _highFlag = value; OnChanged(); }
    public bool GetLowFlag() { return _lowFlag; }
    public void SetLowFlag(bool value) { _lowFlag = value; OnChanged(); }
    public SVDataType GetDataType() { return _dataType; }
    public void SetDataType(SVDataType value) { _dataType = value; OnChanged(); }

    public ushort GetDataPointPeriod() { return GetFirstWord(); }
    public void SetDataPointPeriod(ushort value) { SetFirstWord(value); }
    public ushort GetSampleRate() { return GetSecondWord(); }
    public void SetSampleRate(ushort value) { SetSecondWord(value); }
    public bool GetStatisticalEnabled() { return GetHighFlag(); }
    public void SetStatisticalEnabled(bool value) { SetHighFlag(value); }
    public bool GetRawSampleEnabled() { return GetLowFlag(); }
    public void SetRawSampleEnabled(bool value) { SetLowFlag(value); }

    protected virtual void OnChanged()
    {
    }
}

/// <summary>
/// A row kept as one packed entry (the diagnostic rate of SensorGroupPayload): each change raises
/// Changed with the re-packed entry, boxed, as sender.
/// </summary>
internal sealed class PayloadWatcher : FlitRecord
{
    private EntryConverter.PackedEntry _entry;
    private readonly bool _ready;

    public event ChangedEventHandler Changed;

    public PayloadWatcher(EntryConverter.PackedEntry entry)
    {
        _entry = entry;
        var records = new FlitRecord[1];
        EntryConverter.UnpackEntries(records, new[] { entry });
        SetFirstWord(records[0].GetFirstWord());
        SetSecondWord(records[0].GetSecondWord());
        SetHighFlag(records[0].GetHighFlag());
        SetLowFlag(records[0].GetLowFlag());
        SetDataType(records[0].GetDataType());
        _ready = true;
    }

    protected override void OnChanged()
    {
        if (!_ready)
            return;
        var entries = new EntryConverter.PackedEntry[1];
        EntryConverter.PackEntries(new PayloadList(new[] { (FlitRecord)this }), entries);
        _entry = entries[0];
        Changed?.Invoke(_entry, EventArgs.Empty);
    }
}
