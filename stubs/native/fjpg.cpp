// Stand-in for the camera maker's libFJPG (radiometric JPEG files), which can't be had: only the functions that
// LibFJPGSDK calls, over a format of its own. An IR file is a JPEG whose APP9 segments, each beginning with
// "FJPGSTUB", carry one block: size, temperature matrix (K), scale mode, IR parameters, palette, view (with the
// visible JPEG) and markers. The JPEG's picture is the visible image the file was made with.
#include <algorithm>
#include <cmath>
#include <cstdint>
#include <cstdio>
#include <cstring>
#include <string>
#include <vector>

#define EXPORT extern "C" __attribute__((visibility("default")))

struct ByteInfo { int32_t length; uint8_t* buffer; };
struct IRViewInfo { uint8_t alpha; float x, y, width, height; };
struct ViewInfo { float zoom; int32_t type; IRViewInfo ir; ByteInfo dc; };
struct IRParamInfo { float refTemp, atmTemp, distance, relHumidity, emissivity, extOptTemp, extOptTsm; };
struct ScaleModeInfo { int32_t type; float max, min; };
struct PaletteInfo { char* name; uint8_t invert; };
struct PointInfo { float x, y; };
struct MarkerInfo { int32_t type; char* name; float emissivity; int32_t pointsCount; PointInfo* points; };

struct Marker { int32_t type; std::string name; float emissivity; std::vector<PointInfo> points; };

struct Image
{
    std::string path;
    int mode = 2;
    int32_t width = 0, height = 0;
    std::vector<float> temps;
    ScaleModeInfo scale = {2, 0, 0};                                   // 2 = auto: range of the matrix
    IRParamInfo param = {293.15f, 293.15f, 1, 50, 0.95f, 293.15f, 100};
    std::string palette = "IRON";
    uint8_t invert = 0;
    float zoom = 1;
    int32_t viewType = 1;
    IRViewInfo ir = {100, 0, 0, 1, 1};
    std::vector<uint8_t> dc;
    std::vector<Marker> markers;
    std::vector<uint8_t> picture;                                      // the JPEG after SOI, without our segments
};

static const char SIGNATURE[] = "FJPGSTUB";
static const size_t SIGNATURE_LENGTH = 8;
static const size_t CHARMAXSIZE = 128;

// ---- block serialisation ----
template <typename T> static void put(std::vector<uint8_t>& out, const T& value)
{
    const uint8_t* p = reinterpret_cast<const uint8_t*>(&value);
    out.insert(out.end(), p, p + sizeof(T));
}
static void putBytes(std::vector<uint8_t>& out, const void* data, uint32_t length)
{
    put(out, length);
    const uint8_t* p = static_cast<const uint8_t*>(data);
    out.insert(out.end(), p, p + length);
}

struct Reader
{
    const std::vector<uint8_t>& in;
    size_t pos;
    bool ok;
    template <typename T> T get()
    {
        T value = T();
        if (pos + sizeof(T) > in.size()) { ok = false; return value; }
        memcpy(&value, &in[pos], sizeof(T));
        pos += sizeof(T);
        return value;
    }
    std::vector<uint8_t> getBytes()
    {
        uint32_t length = get<uint32_t>();
        if (!ok || pos + length > in.size()) { ok = false; return std::vector<uint8_t>(); }
        std::vector<uint8_t> bytes(in.begin() + pos, in.begin() + pos + length);
        pos += length;
        return bytes;
    }
    std::string getString() { std::vector<uint8_t> b = getBytes(); return std::string(b.begin(), b.end()); }
};

static std::vector<uint8_t> writeBlock(const Image& img)
{
    std::vector<uint8_t> out;
    put(out, img.width);
    put(out, img.height);
    putBytes(out, img.temps.data(), (uint32_t)(img.temps.size() * sizeof(float)));
    put(out, img.scale);
    put(out, img.param);
    putBytes(out, img.palette.data(), (uint32_t)img.palette.size());
    put(out, img.invert);
    put(out, img.zoom);
    put(out, img.viewType);
    put(out, img.ir);
    putBytes(out, img.dc.data(), (uint32_t)img.dc.size());
    put(out, (uint32_t)img.markers.size());
    for (const Marker& m : img.markers)
    {
        put(out, m.type);
        putBytes(out, m.name.data(), (uint32_t)m.name.size());
        put(out, m.emissivity);
        putBytes(out, m.points.data(), (uint32_t)(m.points.size() * sizeof(PointInfo)));
    }
    return out;
}

static bool readBlock(const std::vector<uint8_t>& block, Image& img)
{
    Reader r = {block, 0, true};
    img.width = r.get<int32_t>();
    img.height = r.get<int32_t>();
    std::vector<uint8_t> temps = r.getBytes();
    img.temps.resize(temps.size() / sizeof(float));
    if (!temps.empty()) memcpy(img.temps.data(), temps.data(), img.temps.size() * sizeof(float));
    img.scale = r.get<ScaleModeInfo>();
    img.param = r.get<IRParamInfo>();
    img.palette = r.getString();
    img.invert = r.get<uint8_t>();
    img.zoom = r.get<float>();
    img.viewType = r.get<int32_t>();
    img.ir = r.get<IRViewInfo>();
    img.dc = r.getBytes();
    uint32_t count = r.get<uint32_t>();
    img.markers.clear();
    for (uint32_t i = 0; r.ok && i < count; i++)
    {
        Marker m;
        m.type = r.get<int32_t>();
        m.name = r.getString();
        m.emissivity = r.get<float>();
        std::vector<uint8_t> points = r.getBytes();
        m.points.resize(points.size() / sizeof(PointInfo));
        if (!points.empty()) memcpy(m.points.data(), points.data(), m.points.size() * sizeof(PointInfo));
        img.markers.push_back(m);
    }
    return r.ok && img.temps.size() == (size_t)img.width * img.height;
}

// ---- JPEG container ----
static bool readFile(const std::string& path, std::vector<uint8_t>& data)
{
    FILE* f = fopen(path.c_str(), "rb");
    if (!f) return false;
    uint8_t buffer[65536];
    size_t n;
    while ((n = fread(buffer, 1, sizeof(buffer), f)) > 0) data.insert(data.end(), buffer, buffer + n);
    fclose(f);
    return true;
}

/// Splits a JPEG into our block and the rest of the picture. Returns 0, or the libfjpg_open error code.
static int parse(const std::vector<uint8_t>& data, Image& img)
{
    if (data.size() < 4 || data[0] != 0xFF || data[1] != 0xD8) return -2;
    std::vector<uint8_t> block;
    size_t pos = 2;
    while (pos + 4 <= data.size() && data[pos] == 0xFF && data[pos + 1] != 0xDA && data[pos + 1] != 0xD9)
    {
        size_t length = (data[pos + 2] << 8) | data[pos + 3];
        if (length < 2 || pos + 2 + length > data.size()) return -3;
        const uint8_t* payload = &data[pos + 4];
        if (data[pos + 1] == 0xE9 && length - 2 >= SIGNATURE_LENGTH && memcmp(payload, SIGNATURE, SIGNATURE_LENGTH) == 0)
            block.insert(block.end(), payload + SIGNATURE_LENGTH, payload + length - 2);
        else
            img.picture.insert(img.picture.end(), &data[pos], &data[pos + 2 + length]);
        pos += 2 + length;
    }
    img.picture.insert(img.picture.end(), data.begin() + pos, data.end());
    if (block.empty()) return -4;
    return readBlock(block, img) ? 0 : -2;
}

static void write(Image& img)
{
    if (img.picture.empty())
    {
        if (img.dc.size() > 2 && img.dc[0] == 0xFF && img.dc[1] == 0xD8)
            img.picture.assign(img.dc.begin() + 2, img.dc.end());
        else
            img.picture = {0xFF, 0xD9};
    }
    std::vector<uint8_t> block = writeBlock(img);
    std::vector<uint8_t> out = {0xFF, 0xD8};
    const size_t chunk = 65533 - SIGNATURE_LENGTH;
    for (size_t pos = 0; pos < block.size(); pos += chunk)
    {
        size_t n = std::min(chunk, block.size() - pos);
        size_t length = n + SIGNATURE_LENGTH + 2;
        out.push_back(0xFF);
        out.push_back(0xE9);
        out.push_back((uint8_t)(length >> 8));
        out.push_back((uint8_t)(length & 0xFF));
        out.insert(out.end(), SIGNATURE, SIGNATURE + SIGNATURE_LENGTH);
        out.insert(out.end(), block.begin() + pos, block.begin() + pos + n);
    }
    out.insert(out.end(), img.picture.begin(), img.picture.end());
    FILE* f = fopen(img.path.c_str(), "wb");
    if (!f) return;
    fwrite(out.data(), 1, out.size(), f);
    fclose(f);
}

static void copyString(char* to, const std::string& from)
{
    if (!to) return;
    size_t n = std::min(from.size(), CHARMAXSIZE - 1);
    memcpy(to, from.data(), n);
    to[n] = 0;
}

// ---- API ----
EXPORT void* libfjpg_open(const char* filename, int mode, int* result)
{
    Image* img = new Image();
    img->path = filename;
    img->mode = mode;
    std::vector<uint8_t> data;
    bool exists = readFile(img->path, data);
    if (mode == 1)
        *result = exists ? -1 : 0;                       // create: not over an existing file
    else
        *result = exists ? parse(data, *img) : -1;
    if (*result != 0)
    {
        delete img;
        return nullptr;
    }
    return img;
}

EXPORT void libfjpg_close(void* image) { delete static_cast<Image*>(image); }

EXPORT void libfjpg_save(void* image)
{
    Image* img = static_cast<Image*>(image);
    if (img && img->mode != 0) write(*img);
}

EXPORT int libfjpg_get_width(void* image) { return image ? static_cast<Image*>(image)->width : 0; }
EXPORT int libfjpg_get_height(void* image) { return image ? static_cast<Image*>(image)->height : 0; }

EXPORT int libfjpg_set_width(void* image, int width)
{
    Image* img = static_cast<Image*>(image);
    img->width = width;
    img->temps.assign((size_t)img->width * img->height, 0);
    return 0;
}

EXPORT int libfjpg_set_height(void* image, int height)
{
    Image* img = static_cast<Image*>(image);
    img->height = height;
    img->temps.assign((size_t)img->width * img->height, 0);
    return 0;
}

/// Temperatures in K, width * height values.
EXPORT void libfjpg_set_tempframe(void* image, const float* tempFrame)
{
    Image* img = static_cast<Image*>(image);
    img->temps.assign(tempFrame, tempFrame + (size_t)img->width * img->height);
}

/// The frame in units of 0.1 K.
EXPORT void libfjpg_get_frame(void* image, uint16_t* frame)
{
    const Image* img = static_cast<Image*>(image);
    for (size_t i = 0; i < img->temps.size(); i++)
        frame[i] = (uint16_t)std::min(65535.0, std::max(0.0, std::round(img->temps[i] * 10.0)));
}

EXPORT void libfjpg_get_scale_mode(void* image, ScaleModeInfo* info)
{
    const Image* img = static_cast<Image*>(image);
    *info = img->scale;
    if (info->type == 2 && !img->temps.empty())
    {
        auto range = std::minmax_element(img->temps.begin(), img->temps.end());
        info->min = *range.first;
        info->max = *range.second;
    }
}

EXPORT void libfjpg_get_irparam_info(void* image, IRParamInfo* info) { *info = static_cast<Image*>(image)->param; }

EXPORT void libfjpg_get_palette_info(void* image, PaletteInfo* info)
{
    const Image* img = static_cast<Image*>(image);
    copyString(info->name, img->palette);
    info->invert = img->invert;
}

EXPORT void libfjpg_get_view_info(void* image, ViewInfo* info, int* dcImageSize)
{
    const Image* img = static_cast<Image*>(image);
    info->zoom = img->zoom;
    info->type = img->viewType;
    info->ir = img->ir;
    *dcImageSize = (int)img->dc.size();
    if (info->dc.buffer && info->dc.length >= (int32_t)img->dc.size())
    {
        if (!img->dc.empty()) memcpy(info->dc.buffer, img->dc.data(), img->dc.size());
        info->dc.length = (int32_t)img->dc.size();
    }
    else
        info->dc.length = 0;
}

EXPORT void libfjpg_set_view_info(void* image, const ViewInfo* info)
{
    Image* img = static_cast<Image*>(image);
    img->zoom = info->zoom;
    img->viewType = info->type;
    img->ir = info->ir;
    img->dc.assign(info->dc.buffer, info->dc.buffer + std::max(0, info->dc.length));
}

/// With no list, gives the count; else fills up to *count markers, each name and points into the caller's buffers
/// (pointsCount holds their capacity on the way in).
EXPORT void libfjpg_get_marker_info_list(void* image, MarkerInfo* list, int* count)
{
    const Image* img = static_cast<Image*>(image);
    if (!list)
    {
        *count = (int)img->markers.size();
        return;
    }
    int n = std::min(*count, (int)img->markers.size());
    for (int i = 0; i < n; i++)
    {
        const Marker& m = img->markers[i];
        list[i].type = m.type;
        list[i].emissivity = m.emissivity;
        copyString(list[i].name, m.name);
        int points = std::min(list[i].pointsCount, (int)m.points.size());
        std::copy(m.points.begin(), m.points.begin() + points, list[i].points);
        list[i].pointsCount = points;
    }
    *count = n;
}

EXPORT void libfjpg_set_marker_info_list(void* image, const MarkerInfo* list, int count)
{
    Image* img = static_cast<Image*>(image);
    img->markers.clear();
    for (int i = 0; i < count; i++)
    {
        Marker m;
        m.type = list[i].type;
        m.name = list[i].name ? list[i].name : "";
        m.emissivity = list[i].emissivity;
        m.points.assign(list[i].points, list[i].points + std::max(0, list[i].pointsCount));
        img->markers.push_back(m);
    }
}
