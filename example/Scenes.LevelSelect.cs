using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        static readonly string[] dogNames = { "Labrador", "Beagle", "Poodle", "Corgi", "Husky", "Pug", "Dalmatian", "Shiba", "Collie", "Boxer", "Terrier", "Bulldog" };
        static readonly string[] birdNames = { "Canary", "Parrot", "Finch", "Cockatoo", "Budgie", "Macaw", "Lovebird", "Myna", "Robin", "Sparrow", "Toucan", "Owl" };
        static readonly string[] catNames = { "Tabby", "Siamese", "Persian", "Bengal", "Sphynx", "Ragdoll", "Maine Coon", "Burmese", "Manx", "Calico", "Bombay", "Tuxedo" };

        static ShopManager.Item[] Items(string[] names) { return Array(12, i => new ShopManager.Item { alias = names[i], bought = false }); }

        static void LevelSelect()
        {
            MainCamera(20.5f);
            ShopManager shop = Add<ShopManager>("Shop");
            shop.foodItems = new ShopManager.FoodItem
            {
                dogItems = Items(Array(12, i => "Meat " + i)), birdItems = Items(Array(12, i => "Grain " + i)), catItems = Items(Array(12, i => "Fish " + i)),
                dogPet = Items(dogNames), birdPet = Items(birdNames), catPet = Items(catNames),
            };
            shop.dogFoodIcon = Array(12, i => Add<UI2DSprite>("Shop/Food/Dog" + i));
            shop.birdFoodIcon = Array(12, i => Add<UI2DSprite>("Shop/Food/Bird" + i));
            shop.catFoodIcon = Array(12, i => Add<UI2DSprite>("Shop/Food/Cat" + i));
            shop.dogPet = Array(12, i => new ShopManager.petInfo());
            shop.birdPet = Array(12, i => new ShopManager.petInfo());
            shop.catPet = Array(12, i => new ShopManager.petInfo());
            shop.dogFoodSprites = Sprites("meat_", 12);
            shop.birdFoodSprites = Sprites("grain_", 12);
            shop.catFoodSprites = Sprites("fish_", 12);
            Add<PetManager>("PetManager");
            Fill();
        }
    }
}
