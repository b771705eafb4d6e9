/*
 * Keeps a per-file, capped queue of user actions, oldest first, and records new ones only while
 * Enable is set. The history is saved as gzip-compressed JSON whose items carry Json.NET type
 * names. Build reads such a stream back, resolving each item's type and checking that it is a
 * concrete activity class before deserializing it. Each recording method has two overloads: one
 * takes the user explicitly, the other uses UserName. GetViewModel lists the entries newest first
 * and resolves field names through the file's task and resource column tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ValdeTra.Mpp;
using ValdeTra.src.support.UserActivity;
using ValdeTra.support.Compressor;
using ValdeTra.support.UserActivity.Activities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValdeTra.support.UserActivity
{
    public class UserActivityHistory
    {
        /// <summary>
        /// Holds the owning file, which is used only to look up column display names.
        /// </summary>
        private readonly MPPFile _file;
        /// <summary>
        /// Caps the number of stored entries; adding beyond the cap drops the oldest entries first.
        /// </summary>
        private const int MaxNumberOfActivities = 100000;

        public bool Enable { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// Keeps the oldest entry at the front; DeleteAllActivities swaps in a new empty queue.
        /// </summary>
        private Queue<UserActivityEntry> _entries = new Queue<UserActivityEntry>();

        public UserActivityHistory(MPPFile file)
        {
            _file = file;
        }

        public bool HasEntries()
        {
            return _entries.Count > 0;
        }

        /// <summary>
        /// Every recording method goes through here, so with Enable false nothing is queued and the
        /// call returns silently.
        /// </summary>
        private void AddUserActivity(UserActivityEntry entry)
        {
            if (!Enable)
                return;

            // Loops until there is room, so a queue that Build loaded over the cap is trimmed too.
            // At exactly 100000 entries, one oldest entry is dequeued and the count stays 100000.
            while (_entries.Count + 1 > MaxNumberOfActivities)
            {
                _entries.Dequeue();
            }
            _entries.Enqueue(entry);
        }

        public void AddSetTaskFieldActivity(string user, int uniqueId, int fieldType, string oldValue, string newValue)
        {
            AddUserActivity(new SetTaskFieldActivity(user) {UniqueId = uniqueId, FieldType = fieldType, OldValue = oldValue, NewValue = newValue});
        }

        /// <summary>
        /// Overloads without a user argument record UserName, which is null if it was never set.
        /// </summary>
        public void AddSetTaskFieldActivity(int uniqueId, int fieldType, string oldValue, string newValue)
        {
            AddUserActivity(new SetTaskFieldActivity(UserName) { UniqueId = uniqueId, FieldType = fieldType, OldValue = oldValue, NewValue = newValue });
        }

        public void InsertTaskActivity(string user, int uniqueId)
        {
            AddUserActivity(new InsertTaskActivity(user) { UniqueId = uniqueId });
        }

        public void InsertTaskActivity(int uniqueId)
        {
            AddUserActivity(new InsertTaskActivity(UserName) { UniqueId = uniqueId });
        }

        /// <summary>
        /// The list is stored by reference, so later changes the caller makes to it show up in the
        /// entry.
        /// </summary>
        public void DeleteTasksActivity(string user, List<int> uniqueIds)
        {
            AddUserActivity(new DeleteTasksActivity(user) { UniqueIds = uniqueIds });
        }

        public void DeleteTasksActivity(List<int> uniqueIds)
        {
            AddUserActivity(new DeleteTasksActivity(UserName) { UniqueIds = uniqueIds });
        }

        public void IndentTasksActivity(string user, List<int> uniqueIds)
        {
            AddUserActivity(new IndentTasksActivity(user) { UniqueIds = uniqueIds });
        }

        public void IndentTasksActivity(List<int> uniqueIds)
        {
            AddUserActivity(new IndentTasksActivity(UserName) { UniqueIds = uniqueIds });
        }

        public void OutdentTasksActivity(string user, List<int> uniqueIds)
        {
            AddUserActivity(new OutdentTasksActivity(user) { UniqueIds = uniqueIds });
        }

        public void OutdentTasksActivity(List<int> uniqueIds)
        {
            AddUserActivity(new OutdentTasksActivity(UserName) { UniqueIds = uniqueIds });
        }

        public void MoveTaskActivity(string user, int fromTaskUniqueId, int afterTaskUniqueId)
        {
            AddUserActivity(new MoveTaskActivity(user) { FromTaskUniqueId = fromTaskUniqueId, AfterTaskUniqueId = afterTaskUniqueId});
        }

        public void MoveTaskActivity(int fromTaskUniqueId, int afterTaskUniqueId)
        {
            AddUserActivity(new MoveTaskActivity(UserName) { FromTaskUniqueId = fromTaskUniqueId, AfterTaskUniqueId = afterTaskUniqueId });
        }

        public void Undo(string user)
        {
            AddUserActivity(new UndoActivity(user));
        }

        public void Undo()
        {
            AddUserActivity(new UndoActivity(UserName));
        }

        public void Redo(string user)
        {
            AddUserActivity(new RedoActivity(user));
        }

        public void Redo()
        {
            AddUserActivity(new RedoActivity(UserName));
        }

        public void InsertResourceActivity(string user, int uniqueId)
        {
            AddUserActivity(new InsertResourceActivity(user){UniqueId = uniqueId});
        }

        public void InsertResourceActivity(int uniqueId)
        {
            AddUserActivity(new InsertResourceActivity(UserName) { UniqueId = uniqueId });
        }

        public void AddSetResourceFieldActivity(string user, int uniqueId, int fieldType, string oldValue, string newValue)
        {
            AddUserActivity(new SetResourceFieldActivity(user) { UniqueId = uniqueId, FieldType = fieldType, OldValue = oldValue, NewValue = newValue });
        }

        public void AddSetResourceFieldActivity(int uniqueId, int fieldType, string oldValue, string newValue)
        {
            AddUserActivity(new SetResourceFieldActivity(UserName) { UniqueId = uniqueId, FieldType = fieldType, OldValue = oldValue, NewValue = newValue });
        }
        public void DeleteResourcesActivity(string user, List<int> uniqueIds)
        {
            AddUserActivity(new DeleteResourcesActivity(user) { UniqueIds = uniqueIds });
        }

        public void DeleteResourcesActivity(List<int> uniqueIds)
        {
            AddUserActivity(new DeleteResourcesActivity(UserName) { UniqueIds = uniqueIds });
        }

        /// <summary>
        /// TypeNameHandling.Auto adds a $type to each item because the list's declared element type
        /// is the abstract base, and ReadEntries depends on that field. The JSON is then compressed
        /// with StringCompressor's 4-byte length prefix.
        /// </summary>
        public MemoryStream ToMemoryStream()
        {
            var serializedEntries = JsonConvert.SerializeObject(_entries.ToList(),
                    new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
            var compressString = StringCompressor.CompressString(serializedEntries);

            return new MemoryStream(compressString);
        }

        /// <summary>
        /// Expects a stream in the ToMemoryStream format. The loaded queue is not trimmed to
        /// MaxNumberOfActivities here.
        /// </summary>
        public static UserActivityHistory Build(MPPFile mppfile, Stream stream)
        {
            // The whole stream is read into memory, decompressed to JSON and parsed into entries
            // before the history is built.
            var entries = ReadEntries(StringCompressor.DecompressString(ReadFully(stream)));

            // The file's own settings (recording on, user name) stay as they are.
            var history = new UserActivityHistory(mppfile)
            {
                _entries = new Queue<UserActivityEntry>(entries),
                Enable = mppfile.UserActivityHistory != null && mppfile.UserActivityHistory.Enable,
                UserName = mppfile.UserActivityHistory?.UserName
            };

            return history;
        }

        private static List<UserActivityEntry> ReadEntries(string json)
        {
            // With TypeNameHandling.None, Json.NET acts on no type names inside an item; the only
            // type used is the one checked below.
            var serializer = JsonSerializer.Create(new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
            var entries = new List<UserActivityEntry>();
            foreach (var token in JArray.Parse(json))
            {
                // A token that is not an object, such as a JSON null, is kept as a null entry.
                var item = token as JObject;
                if (item == null)
                {
                    entries.Add(null);
                    continue;
                }
                var typeName = (string)item["$type"];
                // Type.GetType resolves the assembly-qualified name written by
                // TypeNameHandling.Auto; an unknown name yields null.
                var type = typeName == null ? null : Type.GetType(typeName);
                // Only concrete subclasses of UserActivityEntry pass. A missing, unknown, abstract
                // or unrelated type aborts the whole load with JsonSerializationException.
                if (type == null || type.GetTypeInfo().IsAbstract ||
                    !typeof(UserActivityEntry).GetTypeInfo().IsAssignableFrom(type.GetTypeInfo()))
                {
                    throw new JsonSerializationException("Unexpected user activity type: " + typeName);
                }
                // $type is dropped before the remaining properties, such as User, TimeStamp and
                // UniqueIds, are mapped onto the chosen type.
                item.Remove("$type");
                entries.Add((UserActivityEntry)item.ToObject(type, serializer));
            }
            return entries;
        }

        /// <summary>
        /// Reads from the stream's current position into a buffer sized by the stream's total
        /// Length.
        /// </summary>
        private static byte[] ReadFully(Stream input)
        {
            var buffer = new byte[input.Length];
            input.Read(buffer, 0, (int) input.Length);
            return buffer;
        }

        /// <summary>
        /// Lists entries newest first by reversing the queue. For field changes the description is
        /// built here: task field 5 changed from "A" to "B" on task 12 gives "Change &lt;display
        /// name of column 5&gt; from "A" to "B" for task with unique ID 12". Other entries use
        /// GetDetails.
        /// </summary>
        public UserActivityHistoryViewModel GetViewModel()
        {
            var viewModel = new UserActivityHistoryViewModel();

            foreach (var entry in _entries.Reverse())
            {
                var description = entry.GetDetails();

                if (entry is SetTaskFieldActivity)
                {
                    var setTaskFieldActivity = (SetTaskFieldActivity) entry;
                    description =
                        $"Change {GetFieldTypeTextForTask(setTaskFieldActivity.FieldType)} from \"{setTaskFieldActivity.OldValue}\" to \"{setTaskFieldActivity.NewValue}\" for task with unique ID {setTaskFieldActivity.UniqueId}";
                }
                else if (entry is SetResourceFieldActivity)
                {
                    var setResourceFieldActivity = (SetResourceFieldActivity) entry;
                    description =
                        $"Change {GetFieldTypeTextForResource(setResourceFieldActivity.FieldType)} from \"{setResourceFieldActivity.OldValue}\" to \"{setResourceFieldActivity.NewValue}\" for resource with unique ID {setResourceFieldActivity.UniqueId}";
                }

                viewModel.UserActivities.Add(new UserActivityViewModel
                {
                    Date = entry.TimeStamp,
                    User = entry.User,
                    Action = entry.GetAction(),
                    Description = description
                });
            }

            return viewModel;
        }

        /// <summary>
        /// Field codes 1283 and 1284 are looked up as 35 and 36; any other code indexes ColumnsTask
        /// directly.
        /// </summary>
        private string GetFieldTypeTextForTask(int fieldType)
        {
            if (fieldType == 1283)
            {
                fieldType = 35;
            }
            else if (fieldType == 1284)
            {
                fieldType = 36;
            }

            return _file.ColumnsTask[fieldType].DisplayName;
        }

        /// <summary>
        /// Indexes ColumnsResource by the field code unchanged.
        /// </summary>
        private string GetFieldTypeTextForResource(int fieldType)
        {
            return _file.ColumnsResource[fieldType].DisplayName;
        }

        /// <summary>
        /// Drops all entries by replacing the queue; Enable and UserName are kept.
        /// </summary>
        public void DeleteAllActivities()
        {
            _entries = new Queue<UserActivityEntry>();
        }
    }
}
