/*
 * Holds the projectGenerator configuration elements, keyed by each element's Identity, and raises
 * a Reset CollectionChanged notification when Add, Update, Remove, RemoveAt or Clear runs so bound
 * lists can reload. Reads and the indexer setter raise nothing. Update changes no data and only
 * signals listeners.
 */
using System.Configuration;
using System.Collections.Specialized;
 
namespace Titanium.RIAGenerator.Configuration
{
	public class ProjectGeneratorCollection : ConfigurationElementCollection, INotifyCollectionChanged
	{
		public override ConfigurationElementCollectionType CollectionType
		{
			get
			{
				// With BasicMap, entries appear as repeated projectGenerator tags, with no add,
				// remove or clear directives.
				return ConfigurationElementCollectionType.BasicMap;
			}
		}

		protected override string ElementName
		{
			get
			{
				return "projectGenerator";
			}
		}

		protected override ConfigurationPropertyCollection Properties
		{
			get
			{
				// A fresh empty property collection gives the collection no attributes of its own.
				return new ConfigurationPropertyCollection();
			}
		}

		public ProjectGeneratorElement this[int index]
		{
			get
			{
				return (ProjectGeneratorElement)BaseGet(index);
			}
			set
			{
				// An existing element at the index is removed first, so BaseAdd inserts the new
				// value at that same position. No CollectionChanged is raised here.
				if (BaseGet(index) != null)
				{
					BaseRemoveAt(index);
				}
				BaseAdd(index, value);
			}
		}

		public bool Contains(ProjectGeneratorElement item)
		{
			return (BaseIndexOf(item) != -1);
		}

		public int IndexOf(ProjectGeneratorElement item)
		{
			return BaseIndexOf(item);
		}

		public void Add(ProjectGeneratorElement item)
		{
			BaseAdd(item);
			RaiseCollectionChanged(NotifyCollectionChangedAction.Reset);
		}

		public void Update(ProjectGeneratorElement item)
		{
			// The element was changed in place by the caller, so only the notification is needed.
			RaiseCollectionChanged(NotifyCollectionChangedAction.Reset);
		}

		public void Remove(ProjectGeneratorElement item)
		{
			BaseRemoveAt(IndexOf(item));
			if (collectionChanged != null)
				RaiseCollectionChanged(NotifyCollectionChangedAction.Reset);
		}

		public void RemoveAt(int index)
		{
			BaseRemoveAt(index);
			if (collectionChanged != null)
				RaiseCollectionChanged(NotifyCollectionChangedAction.Reset);
		}

		public void Clear()
		{
			BaseClear();
			RaiseCollectionChanged(NotifyCollectionChangedAction.Reset);
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new ProjectGeneratorElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			// A null element yields a null key instead of a cast failure.
			return element == null ? null : ((ProjectGeneratorElement)element).Identity;
		}

		NotifyCollectionChangedEventHandler collectionChanged;
		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			// Delegate.Combine and Remove keep the single backing field in step with subscribers.
			add { collectionChanged = (NotifyCollectionChangedEventHandler)System.Delegate.Combine(collectionChanged, value); }
			remove { collectionChanged = (NotifyCollectionChangedEventHandler)System.Delegate.Remove(collectionChanged, value); }
		}
		public void RaiseCollectionChanged(NotifyCollectionChangedAction notifyCollectionChangedAction)
		{
			// With no subscribers, nothing is raised.
			if (collectionChanged != null)
				collectionChanged(this, new NotifyCollectionChangedEventArgs(notifyCollectionChangedAction));
		}
	}
}
