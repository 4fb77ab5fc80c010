/*
 * Uploads product images from a folder while reading the source, and hands the sync base class
 * empty lists. GetSourceList scans the folder tree and groups files by the text before the first
 * underscore of the file name, which it treats as a product identifier. For each file it looks up
 * the product, clears the product's current images before the group's first upload, uploads the
 * file as a media item and attaches it, marking the first successful one primary. The other
 * overrides return fixed values or throw NotSupportedException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    /// <summary>
    /// All three type arguments are ExternalProductImage, keyed by FullFilePath; only GetSourceList
    /// does real work.
    /// </summary>
    public class ProductImagesImport : BaseEntityImport<ExternalProductImage, ExternalProductImage, BaseModificationInfo>
    {
        /// <summary>
        /// The directory where the external images reside
        /// </summary>
        protected readonly string _imagePath;

        /// <summary>
        /// Product Api the HTTP API it self
        /// </summary>
        protected readonly IProductApiServiceClient _productApi;

        /// <summary>
        /// Merdia Api the HTTP API it self
        /// </summary>
        protected IMediaItemApiServiceAsyncClient _mediaApi;

        /// <summary>
        /// Product Image Service
        /// </summary>
        public ProductImagesImport(ModelController modelController, string imagePath, string targetPlatform) : base(
            targetPlatform, modelController)
        {
            _imagePath = imagePath;
            _productApi = _appContainer.Resolve<IProductApiServiceClient>();
            _mediaApi = _appContainer.Resolve<IMediaItemApiServiceAsyncClient>();
        }

        /// <summary>
        /// Return the source grid row indexed by its Identifier
        /// </summary>
        /// <param name="hasMoreRows">Used to determine if all rows have been processed</param>
        protected override Dictionary<string, ExternalProductImage> GetSourceList(out bool hasMoreRows)
        {
            hasMoreRows = false;
            var sourceMap = new Dictionary<string, ExternalProductImage>();
            // A null, empty or whitespace-only path logs a warning and returns an empty map
            // without touching the disk.
            if (string.IsNullOrWhiteSpace(_imagePath))
            {
                Logger.Warn("No image path is supplied");
                return new Dictionary<string, ExternalProductImage>();
            }

            var identifierMappedImages = new Dictionary<string, HashSet<string>>();
            // Returns full paths of every file in the folder and all its subfolders, whatever the
            // extension; a folder that does not exist makes Directory.GetFiles throw out of this
            // method.
            var fileNames = Directory.GetFiles(_imagePath, "*.*", SearchOption.AllDirectories);

            foreach (var fileName in fileNames)
            {
                var fileNameOnly = Path.GetFileNameWithoutExtension(fileName);
                // The group key is the file name without extension up to the first underscore:
                // 'AB100_2.jpg' gives 'AB100', and 'AB100.png' without an underscore gives the
                // whole name 'AB100'.
                var identifier = fileNameOnly.Split('_');
                var left = identifier.Length == 0 ? fileNameOnly : identifier[0];

                if (!identifierMappedImages.ContainsKey(left))
                {
                    identifierMappedImages.Add(left, new HashSet<string>());
                }

                // Files from different subfolders with the same key join one group;
                // 'a/AB100_1.jpg' and 'b/AB100_1.jpg' are both kept because their full paths
                // differ.
                identifierMappedImages[left].Add(fileName);
            }

            var counter = 0;
            var uploadedImagesForProducts = new ConcurrentBag<string>();


            // MaxDegreeOfParallelism = 1 makes the groups run one after another, so the counter in
            // the debug messages rises in step with the files processed.
            Parallel.ForEach(identifierMappedImages, new ParallelOptions() { MaxDegreeOfParallelism = 1 },
                (identifierGroup) =>

                {
                    var identifier = identifierGroup.Key;
                    // Stays true until a file of this group uploads successfully; it gates the
                    // removal of existing images and decides which upload is marked primary.
                    var first = true;
                    foreach (var imageName in identifierGroup.Value)
                    {
                        // Counts every file reached, including files skipped later because the
                        // product is missing or the upload fails.
                        Interlocked.Add(ref counter, 1);
                        var getProducResponse = _productApi.GetProductInfoByIdentifier(new GetProductInfoByIdentifierRequest
                        {
                            Identifier = identifier
                        });

                        var getResult = getProducResponse.UnwrapValue();

                        // The lookup repeats for each file, so a missing product logs one warning
                        // per file of its group, and none of those files is uploaded.
                        if (getProducResponse.IsFailed || (getResult != null && getResult.ResultCode == GetResultCode.NotExists))
                        {
                            Logger.Warn("Cannot find product " + identifier);
                            continue;
                        }

                        // This runs again for every file in the group. The deletes below only run
                        // until an image of the group has been uploaded, so earlier uploads stay.
                        var product = getResult.UnwrapValue();

                        var productEntity = _productApi.GetProduct(new GetProductRequest
                        {
                            Id = product.Id
                        }).UnwrapGetResultValue();
                        // Created anew per file, so each UpdateProduct call below carries only the
                        // one image just uploaded.
                        List<IModelUpdateContract<ProductUpdateModel>> modelUpdateContracts = new();
                        foreach (var id in productEntity.ProductImages)
                        {
                            if (!first) break;
                            // Each existing image is removed in two steps: its media item is
                            // deleted, then the product's link to it is removed; a failed media
                            // delete is only logged, and the link removal is still tried.
                            if (_mediaApi.DeleteMediaItem(new DeleteMediaItemCommand()
                            {
                                EntityId = id.MediaItemId
                            }).IsFailed)
                            {
                                Logger.Warn($"Cannot delete image for product {identifier}");
                            }
                            else
                            {
                                Logger.Debug($"Deleteting image for product {identifier}");

                            }
                            var deleteImageResponse = _productApi.UpdateProduct(new UpdateProductCommand()
                            {
                                EntityId = product.Id,
                                ModelUpdates = new List<IModelUpdateContract<ProductUpdateModel>>
                                {
                                    new RemoveProductImageModelUpdate
                                    {
                                        ProductImageId = id.Id
                                    }
                                }
                            }
                            ); if (deleteImageResponse.IsFailed)
                            {
                                Logger.Warn($"Cannot delete image for product {identifier}");
                                // Skips to the next existing image, not to the next file, so the
                                // upload below still happens.
                                continue;
                            }
                        }
                        // The using declaration closes the file when this loop iteration ends,
                        // including on every continue below.
                        using var imageStream = File.OpenRead(imageName);


                        // MediaItemName is the product identifier, so all images of one product
                        // share that name; .Result waits for the upload to finish before going on.
                        var result = _mediaApi.CreateMediaItemAndUploadAsync(new CreateMediaItemAndUploadCommand
                        {
                            FileName = imageName,
                            MediaItemName = identifier,
                            FileRepresentation = imageStream,
                            MediaType = "image/jpeg"
                        }).Result;


                        if (result.IsFailed)
                        {
                            Logger.Warn($"Cannot upload image for product: {identifier}");
                            continue;
                        }

                        int entityId = result.UnwrapValue();
                        // IsPrimary takes the current value of first: in a group of three files
                        // that all upload, the first is added as primary and the other two as not
                        // primary.
                        modelUpdateContracts.Add(new AddProductImageModelUpdate
                        {
                            IsPrimary = Optional.New(first),
                            MediaItemId = entityId
                        });
                        // Cleared as soon as the upload succeeds and before the product update, so
                        // a later file of the group is added as not primary even if this update
                        // fails.
                        first = false;

                        var updateProductImageResponse = _productApi.UpdateProduct(new UpdateProductCommand()
                        {
                            EntityId = product.Id,
                            ModelUpdates = modelUpdateContracts
                        });
                        if (updateProductImageResponse.IsFailed)
                        {
                            Logger.Warn($"Cannot update product: {identifier}");

                            continue;
                        }
                        else
                        {

                            // Added once per uploaded file, so a product with three uploaded
                            // images gets three success lines in the loop below.
                            uploadedImagesForProducts.Add(identifier);
                            // The counter includes skipped files, while fileNames.Length counts
                            // every file found; '7 out of 20' means seven files have been reached
                            // so far.
                            Logger.Debug($"Image: {imageName} for product: {identifier} is uploaded successfully {counter} out of {fileNames.Length}");
                        }
                    }
                });

            foreach (var productId in uploadedImagesForProducts)
            {
                Logger.Info("Images has successfully been uploaded for " + productId);
            }
            // Always an empty map, since nothing is ever added to sourceMap; the upload work has
            // already happened above.
            return sourceMap;
        }

        /// <summary>
        /// Return the destination list - for this is an empty list
        /// </summary>
        protected override IList<ExternalProductImage> GetDestinationList(int offset, ref int overallCount)
        {
            return new List<ExternalProductImage>();
        }

        /// <summary>
        /// Return the key of the destination grid row
        /// </summary>
        protected override string GetDestinationIdentifier(ExternalProductImage dest)
        {
            // Destination and source rows share FullFilePath as their key.
            return dest.FullFilePath;
        }

        /// <summary>
        /// Return the key of the source grid row
        /// </summary>
        protected override string GetSourceIdentifier(ExternalProductImage src)
        {
            return src.FullFilePath;
        }

        /// <summary>
        /// Used when a new product was found in the Source list
        /// </summary>
        protected override bool IsModified(Dictionary<ExternalProductImage, ExternalProductImage> targetMapBeforeProcessing, ExternalProductImage externalCustomer, ExternalProductImage actor, out BaseModificationInfo modificationInfo)
        {
            modificationInfo = new BaseModificationInfo();
            return false;
        }

        /// <summary>
        /// See SyncTool documentation on Modification grid
        /// </summary>
        protected override bool UpdateTarget(Dictionary<ExternalProductImage, ExternalProductImage> targetMapBeforeProcessing, ExternalProductImage source, ExternalProductImage externalProductImage, bool sourceClone)
        {
            return true;
        }

        /// <summary>
        /// Persist a new product
        /// </summary>
        protected override OperationResult PersistNew(Dictionary<ExternalProductImage, BaseModificationInfo> modifications, ExternalProductImage newEntity)
        {
            return new OperationResult();
        }

        /// <summary>
        /// Persist an updated product created BY a source product
        /// </summary>
        protected override OperationResult PersistUpdated(Dictionary<ExternalProductImage, BaseModificationInfo> modifications, Dictionary<ExternalProductImage, ExternalProductImage> targetMapBeforeProcessing, ExternalProductImage productCategory)
        {
            // Throws NotSupportedException on any call, as Delete below does.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Delete a destination product that no longer is found in the source for different reasons
        /// <remarks>The isDeactivate value is determined by the config DeleteStrategy setting</remarks>
        /// </summary>
        protected override OperationResult Delete(ExternalProductImage newEntity)
        {
            throw new NotSupportedException();
        }
    }


}
