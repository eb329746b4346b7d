/*
 * Stores a room's slot values as one count pref plus one integer pref per slot, all grouped under
 * the room's key. The constructor and Merge size the slot array from the stored count. RecordRoom
 * rebuilds or updates the array from new values and marks changed entries dirty. Save, UploadReq
 * and Erase pass through to the count and to each slot pref.
 */
using System.Collections.Generic;
using LitJson;

public class PrefRoom : Pref
{
    PrefInt slotCount;
    public PrefInt[] prefs;

    public PrefRoom(string _key, bool _preload = false)
    {
        key = _key;

        // The count is created first because its preloaded content decides how many slot prefs are
        // built; each slot is keyed by its index and defaults to -1.
        this.slotCount = new PrefInt("slotCount", MergeType.Server, 0, preload: true, group: key);
        this.prefs = new PrefInt[this.slotCount.content];
        for (int i = 0; i < this.slotCount.content; i++)
        {
            this.prefs[i] = new PrefInt($"{i}", MergeType.Server, -1, preload: true, group: this.key);
        }
    }

    public override void Save()
    {
        this.slotCount.Save();
        for (int i = 0; i < this.prefs.Length; i++)
        {
            this.prefs[i].Save();
        }
    }

    public override void UploadReq(Dictionary<string, object> _updater, string _path)
    {
        // Children are sent under the room key as a path segment, so path "rooms/" with key "a"
        // becomes "rooms/a/".
        this.slotCount.UploadReq(_updater, _path + this.key + "/");
        for (int i = 0; i < this.prefs.Length; i++)
        {
            this.prefs[i].UploadReq(_updater, _path + this.key + "/");
        }
    }

    public override string ToSaveString()
    {
        // Only the key is returned; the slot values are kept by the child prefs.
        var saveString = this.key;
        return saveString;
    }

    public void RecordRoom(int[] _slots)
    {
        bool dirty = false;

        // 저장된 슬롯의 개수와 다르면 통째로 바뀐 것으로 간주
        if (_slots.Length != this.slotCount.content)
        {
            // The old count is kept so only slots past it are marked dirty here; going from 2 to 4
            // slots marks slots 2 and 3.
            var beforeControl = this.slotCount.content;
            
            dirty = true;
            this.slotCount.SetValue(_slots.Length, forceSetDirty: false);
            
            this.prefs = new PrefInt[_slots.Length];
            for (var i = 0; i < this.slotCount.content; i++)
            {
                this.prefs[i] = new PrefInt($"{i}", MergeType.Server, -1, preload: true, group: this.key);

                if (i >= beforeControl)
                {
                    this.prefs[i].SetDirty(true, forceSetDirty: false);
                }
            }
        }

        // This runs after any resize, so a recreated slot still at -1 is marked dirty when its new
        // value differs.
        for (int i = 0; i < this.slotCount.content; i++)
        {
            if (this.prefs[i].content != _slots[i])
            {
                dirty = true;

                prefs[i].SetValue(_slots[i], forceSetDirty: false);
                prefs[i].SetDirty(true, forceSetDirty: false);
            }
        }

        // player들이 저장된 정보와 다를경우
        if (dirty)
        {
            this.SetDirty(true, forceSetDirty: false);
        }
    }

    public override int Merge(object _value, bool _override = false)
    {
        int result = 2;

        // Data is loaded only while the count is zero; once slots exist, incoming data is ignored
        // and 2 is still returned.
        if (this.slotCount.content == 0)
        {
            var data = (Dictionary<string, object>)_value;

            // 처음 저장하는 경우
            if (data.ContainsKey("slotCount"))
            {
                var slotData = data["slotCount"];
                this.slotCount.Merge(slotData, _override);

                this.prefs = new PrefInt[this.slotCount.content];
                for (int i = 0; i < this.slotCount.content; i++)
                {
                    this.prefs[i] = new PrefInt($"{i}", MergeType.Server, -1, preload: true, group: this.key);

                    if (data.ContainsKey(i.ToString()))
                    {
                        var prefData = data[i.ToString()];
                        this.prefs[i].Merge(prefData, _override);
                    }
                }
            }

            // Cleared so freshly merged server data is not treated as a local change.
            this.SetDirty(false, forceSetDirty: false);
        }
        return result;
    }

    public override void Erase()
    {
        this.slotCount.Erase();
        for (int i = 0; i < this.prefs.Length; i++)
        {
            this.prefs[i].Erase();
        }
    }
}
