// Replacement for the app's web servers (stand-in; not the real service).
// The shape of data.json. Codes are unique across products (P..), pictures (PIC..) and suites (G..).
using System.Text.Json;

namespace StubServer
{
    public class Store
    {
        public List<Version> Versions = new();
        public List<Seller> Sellers = new();
        public List<Category> Categories = new();     // first level (area) with its sub-categories
        public List<Product> Products = new();
        public List<Picture> Pictures = new();
        public List<Suite> Suites = new();
        public List<string> Hot = new();              // codes shown by gethotproductlist, in order
        public List<string> Banners = new();          // codes shown by gethotbannerlist, in order
        public List<House> Houses = new();
        public List<User> Users = new();
        public List<string> Missing = new();          // file names (e.g. "x.assetBundle") answered with 404

        public static Store Load(string path) =>
            JsonSerializer.Deserialize<Store>(File.ReadAllText(path), new JsonSerializerOptions
            {
                IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip,
            }) ?? throw new InvalidDataException("empty data file " + path);
    }

    public class Version { public string Id, Name, Number, Content, Url, Time; }
    public class Seller { public string Id, Name, Phone, Mobile, Address, Desc; }
    public class Category { public string Id, Name; public List<Category> Sub = new(); }

    // status: "online", "offline" (delisted) or "null" (the text; under review). Model null = no 3D view;
    // Wip = the 3D view exists but is not complete.
    public class Product
    {
        public string Code, Label, Name, Seller, Area, Cat, Material, Marque, Style, Model, Status, Desc;   // Label: the 10-character code printed on the tag
        public int[] Size = { 0, 0, 0 };   // length, width, height (cm)
        public int Fav;
        public bool Wip;
    }

    public class Picture
    {
        public string Code, Name, Seller, Area, Cat, Style, Material, Shape, Frame, Status, Desc;
        public int W, H, Fw, Fh, Fav;
    }

    public class Suite { public string Code, Name, Seller, Desc; public List<string> Items = new(); }

    // A house: Rooms = bedrooms, living rooms, bathrooms, kitchens; Eff/Pano = number of effect and panorama
    // pictures; Items = product codes placed in its design (their models are downloaded with the scene).
    public class House
    {
        public string Id, Name, Area, Type, Style, Content, Updated;
        public int[] Rooms = { 0, 0, 0, 0 };
        public bool Hot;
        public int Eff, Pano;
        public List<string> Items = new();
    }

    // Name is the login name (the mobile number). Favs = [type, house id] pairs; Virtual = saved show houses;
    // Works = the user's own designs.
    public class User
    {
        public string Id, Name, Password, Rank;
        public List<List<string>> Favs = new();
        public List<string> Virtual = new(), Works = new();
    }
}
