/*
 * Keeps an in-memory array of translations of type T, filled from the database, an embedded JSON
 * resource or a supplied list, and answers Translate lookups from it. A lookup tries the requested
 * language first, then entries with no language, then the configured default language, and
 * otherwise returns the key itself. Unknown keys can be collected and written in the background to
 * MissingTranslations.json in local storage. TranslationControllerWrapper gives non-generic
 * access, because creating the generic singleton registers it there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Common;
using Zaldenia.Core.DL.Contracts;
using Zaldenia.Core.SAL.BL;
using Newtonsoft.Json;
using PCLStorage;
using FileAccess = PCLStorage.FileAccess;

namespace Zaldenia.Core.Controllers
{
	public static class TranslationControllerWrapper
	{
		/// <summary>
		/// Set by the TranslationController&lt;T&gt; constructor, so it points to the most recently
		/// created closed generic singleton.
		/// </summary>
		public static ITranslationController Instance;


		public static bool HasController
		{
			get { return Instance != null; }
		}
	}

	public class TranslationController<T> : BaseController, ITranslationController where T : class, IEntity, ITranslation, new()
	{
		/// <summary>
		/// Null means nothing has been loaded yet. Several methods react to null by calling Init.
		/// </summary>
		T[] Translations { get; set; }
		public event EventHandler<string> OnUnknownTranslateFound;

		public bool ExportMissingTranslations { get; set; } = false;

		/// <summary>
		/// Holds the keys already queued for export. It is also the lock object, which keeps
		/// duplicate keys out of the export.
		/// </summary>
		List<T> MissingTranslations { get; } = new List<T>();
		/// <summary>
		/// Exports run one at a time, so writes to the same file never overlap.
		/// </summary>
		SemaphoreSlim ExportMissingTranslationsSemaphore { get; } = new SemaphoreSlim(1, 1);

		public static readonly TranslationController<T> Instance = new TranslationController<T>();

		TranslationController()
		{
			TranslationControllerWrapper.Instance = this;
		}

		public bool IsInitialized { get; private set; }

		/// <summary>
		/// Seeds from the embedded resource only when no translations exist yet. When a database
		/// exists, it saves the items and then calls Init, so the array matches what was stored.
		/// </summary>
		public async Task LoadLocalTranslations(string ResourceName)
		{
			try
			{
				if (Translations == null)
				{
					Init();
				}

				//only load local translates if DB is empty
				if (!Translations.Any() && !string.IsNullOrWhiteSpace(ResourceName))
				{
					var list = JsonConvert.DeserializeObject<TranslateResponse<T>>(ModulesUtils.GetEmbeddedResource(ResourceName, typeof(T).GetTypeInfo().Assembly.FullName));
					Translations = list.List.ToArray();

					if (Database != null)
					{
						Database.SaveItems(list.List);
						Init();
					}
					else
					{
						Debug.WriteLine("[TranslationController] No Database");
					}
				}
			}
			catch (Exception ex)
			{
				// Ensures later lookups have a non-null array even when loading failed.
				if (Translations == null)
				{
					Translations = new T[0];
				}

				Debug.WriteLine("[TranslationController] Could not load local Json\n" + ex);
			}
		}

		/// <summary>
		/// Example: for key "Ok" with "de", the code returns the first entry with Ok/de, else Ok
		/// with a null language, else Ok in the default language if the configuration enables it.
		/// With a null languageCode, the first step is skipped.
		/// </summary>
		public string Translate(string key, string languageCode = null)
		{
			if (IsInitialized)
			{
				string value = null;

				//Try find translation with language code
				if (languageCode != null)
				{
					value = Translations.FirstOrDefault(t => t.Key == key && t.LanguageCode == languageCode)?.Value;
				}

				if (value == null)
				{
					//Try find any global translation
					value = Translations.FirstOrDefault(t => t.Key == key && t.LanguageCode == null)?.Value;

					//Try find default language
					if (value == null && ZaldeniaCore.HasConfiguration && ZaldeniaCore.Configuration.UseDefaultLanguageId && !string.IsNullOrWhiteSpace(ZaldeniaCore.Configuration.DefaultLanguageId))
					{
						value = Translations.FirstOrDefault(t => t.Key == key && t.LanguageCode == ZaldeniaCore.Configuration.DefaultLanguageId)?.Value;
					}
				}

				if (value != null)
				{
					return value;
				}
			}

			// Reached before initialization or when no match was found.
			lock (MissingTranslations)
			{
				if (ExportMissingTranslations && MissingTranslations.All(q=> q.Key != key))
				{
					var prop = typeof(T).GetTypeInfo().GetAllProperties().FirstOrDefault(i => i.Name == "Key");
					var newTrans = new T();
					prop.SetValue(newTrans, key);

					MissingTranslations.Add(newTrans);

					// The copy is taken under the lock, before another caller can add to the list.
					var missing = MissingTranslations.ToArray();
					// Runs without being awaited. Each export writes the whole list collected so
					// far.
					Task.Run(async () => {
						await DoExportMissingTranslations(missing);
					});
				}
			}

			// Raised on every miss, including repeated keys.
			OnUnknownTranslateFound?.Invoke(this, key);
			Debug.WriteLine("[{0}] -> Unknown translate: {1}", nameof(ITranslationController), key);

			return key;
		}

		ITranslation[] ITranslationController.GetTranslations()
		{
			return GetTranslations();
		}

		/// <summary>
		/// Marks the controller as initialized first. Without a database, it keeps the current
		/// array or uses an empty one. With a database, it replaces the array with all stored
		/// items.
		/// </summary>
		void Init()
		{
			IsInitialized = true;

			if (!HasDatabase)
			{
				ZaldeniaCore.Log("[TranslationController] -> Database is disabled");
				if (Translations == null)
				{
					Translations = new T[0];
				}
				return;
			}
			Translations = Database?.GetItems<T>().ToArray() ?? new T[0];
			ZaldeniaCore.Log($"[{nameof(TranslationController<T>)}] -> Loaded {Translations.Length} translations.");
		}

		public void Reset()
		{
			Init();
		}

		/// <summary>
		/// Reads the resource as ListResponse&lt;T&gt; and never touches the database. It replaces
		/// the array and marks the controller initialized.
		/// </summary>
		public async Task LoadLocalTranslationsOnly(string resourceName)
		{
			try
			{
				var list = JsonConvert.DeserializeObject<ListResponse<T>>(ModulesUtils.GetEmbeddedResource(resourceName, typeof(T).GetTypeInfo().Assembly.FullName));
				await LoadLocalTranslationsOnly(list.List);
			}
			catch (Exception ex)
			{
				if (Translations == null)
					Translations = new T[0];

				Debug.WriteLine("[TranslationController] Could not load local Json\n" + ex);
			}
		}

		public async Task LoadLocalTranslationsOnly(IEnumerable<T> translates)
		{
			Translations = translates.ToArray();
			IsInitialized = true;
		}

		/// <summary>
		/// clearOldItems empties the table and reloads it, so the following empty check lets the
		/// new items be saved.
		/// </summary>
		public async Task LoadLocalTranslations(IEnumerable<T> translates, bool clearOldItems = false)
		{
			try
			{
				if (clearOldItems)
				{
					Database?.ClearTable<T>();
					Init();
				}

				if (Translations == null)
				{
					Init();
				}
				
				if (!Translations.Any())
				{					
					Database?.SaveItems(translates);
					Init();
				}
			}
			catch (Exception ex)
			{
				if (Translations == null)
					Translations = new T[0];

				Debug.WriteLine("[TranslationController] Could not load translates\n" + ex);
			}
		}

		/// <summary>
		/// Loads lazily on the first call when nothing has been loaded yet.
		/// </summary>
		public T[] GetTranslations()
		{
			if (Translations == null)
			{
				Init();
			}

			return Translations;
		}


		async Task DoExportMissingTranslations(T[] missingTranslations)
		{
			try
			{
				await ExportMissingTranslationsSemaphore.WaitAsync();

				var list = new ListResponse<T> {List = missingTranslations.ToList(), Errorcode = "1000"};
				var json = JsonConvert.SerializeObject(list, Formatting.Indented);
				byte[] data = Encoding.UTF8.GetBytes(json);

				var folder = await GetTranslationsFolder();
				// ReplaceExisting leaves the file holding only the latest full list.
				var file = await folder.CreateFileAsync("MissingTranslations.json", CreationCollisionOption.ReplaceExisting);
				
				using (var stream = await file.OpenAsync(FileAccess.ReadAndWrite))
				{
					await stream.WriteAsync(data, 0, data.Length);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLine("[TranslationController] Could not export missing Translations\n" + ex);
			}
			finally
			{
				ExportMissingTranslationsSemaphore.Release();
			}
		}

		async Task<IFolder> GetTranslationsFolder()
		{
			// OpenIfExists creates the folder on the first export and reuses it after that.
			return await FileSystem.Current.LocalStorage.CreateFolderAsync(Constants.TranslationsStoragePath, CreationCollisionOption.OpenIfExists);
		}
	}

	/// <summary>
	/// The JSON shape expected by LoadLocalTranslations(string). Only List is read there.
	/// </summary>
	public class TranslateResponse<T>
	{
		public string Errorcode { get; set; }
		public string Message { get; set; }
		public List<T> List { get; set; }
	}
}
