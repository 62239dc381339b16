// Stand-in for the camera maker's libIRMatcher (ORB template matching), which can't be had: only the functions that
// ObjMacherSDK calls. A template file holds, for each target, its points and the grey patch of the modelling image
// around them; matching finds each patch in the image by a plain search (sum of absolute differences, coarse on
// box-averaged images, then refined) and moves the target's points by the offset found.
#include <algorithm>
#include <cstdint>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <climits>
#include <csetjmp>
#include <string>
#include <vector>
#include <jpeglib.h>

#define EXPORT extern "C" __attribute__((visibility("default")))

struct NativeImageInfo { uint8_t* buffer; int32_t length; int32_t width; int32_t height; };
struct PointInfo { int32_t x, y; };
struct NativeTargetInfo { int32_t targetID; char* name; int32_t pointsCount; PointInfo* points; float area; };

struct Grey { int width = 0, height = 0; std::vector<uint8_t> pixels; };
struct Target { int32_t id; float area; std::string name; std::vector<PointInfo> points; int x, y; Grey patch; };

static const int CHARMAXSIZE = 128;
static const int POINTMAXSIZE = 4;
static const int MARGIN = 8;          // pixels of the image kept around a target's points
static const int MAX_MEAN_DIFF = 24;  // a patch whose best mean difference is larger is not found

static std::vector<Target> templates;
static std::vector<Target> matches;

struct ErrorManager { jpeg_error_mgr pub; jmp_buf jump; };

static bool decode(const NativeImageInfo* info, Grey& grey)
{
    if (!info || !info->buffer || info->length <= 0) return false;
    jpeg_decompress_struct cinfo;
    ErrorManager error;
    cinfo.err = jpeg_std_error(&error.pub);
    error.pub.error_exit = [](j_common_ptr c) { longjmp(reinterpret_cast<ErrorManager*>(c->err)->jump, 1); };
    if (setjmp(error.jump))
    {
        jpeg_destroy_decompress(&cinfo);
        return false;
    }
    jpeg_create_decompress(&cinfo);
    jpeg_mem_src(&cinfo, info->buffer, (unsigned long)info->length);
    jpeg_read_header(&cinfo, TRUE);
    cinfo.out_color_space = JCS_GRAYSCALE;
    jpeg_start_decompress(&cinfo);
    grey.width = cinfo.output_width;
    grey.height = cinfo.output_height;
    grey.pixels.resize((size_t)grey.width * grey.height);
    while (cinfo.output_scanline < cinfo.output_height)
    {
        JSAMPROW row = &grey.pixels[(size_t)cinfo.output_scanline * grey.width];
        jpeg_read_scanlines(&cinfo, &row, 1);
    }
    jpeg_finish_decompress(&cinfo);
    jpeg_destroy_decompress(&cinfo);
    return true;
}

static Grey crop(const Grey& g, int x, int y, int w, int h)
{
    Grey out;
    out.width = w;
    out.height = h;
    out.pixels.resize((size_t)w * h);
    for (int j = 0; j < h; j++) memcpy(&out.pixels[(size_t)j * w], &g.pixels[(size_t)(y + j) * g.width + x], w);
    return out;
}

/// Box average over factor x factor blocks.
static Grey shrink(const Grey& g, int factor)
{
    Grey out;
    out.width = g.width / factor;
    out.height = g.height / factor;
    out.pixels.resize((size_t)out.width * out.height);
    for (int y = 0; y < out.height; y++)
        for (int x = 0; x < out.width; x++)
        {
            int sum = 0;
            for (int j = 0; j < factor; j++)
                for (int i = 0; i < factor; i++) sum += g.pixels[(size_t)(y * factor + j) * g.width + x * factor + i];
            out.pixels[(size_t)y * out.width + x] = (uint8_t)(sum / (factor * factor));
        }
    return out;
}

static long difference(const Grey& image, const Grey& patch, int x, int y, long limit)
{
    long sum = 0;
    for (int j = 0; j < patch.height && sum < limit; j++)
    {
        const uint8_t* a = &image.pixels[(size_t)(y + j) * image.width + x];
        const uint8_t* b = &patch.pixels[(size_t)j * patch.width];
        for (int i = 0; i < patch.width; i++) sum += abs(a[i] - b[i]);
    }
    return sum;
}

/// Best place of the patch in the image, searched over [x0, x1] x [y0, y1].
static long search(const Grey& image, const Grey& patch, int x0, int y0, int x1, int y1, int& bx, int& by)
{
    long best = LONG_MAX;
    x0 = std::max(0, x0); y0 = std::max(0, y0);
    x1 = std::min(x1, image.width - patch.width); y1 = std::min(y1, image.height - patch.height);
    for (int y = y0; y <= y1; y++)
        for (int x = x0; x <= x1; x++)
        {
            long d = difference(image, patch, x, y, best);
            if (d < best) { best = d; bx = x; by = y; }
        }
    return best;
}

EXPORT void creatTemplateFile(NativeImageInfo* image, NativeTargetInfo* targets, int count, const char* path, int templateType)
{
    Grey grey;
    if (!decode(image, grey)) return;
    FILE* f = fopen(path, "wb");
    if (!f) return;
    fwrite("IRMT", 1, 4, f);
    fwrite(&count, sizeof(count), 1, f);
    for (int t = 0; t < count; t++)
    {
        const NativeTargetInfo& target = targets[t];
        int x0 = INT_MAX, y0 = INT_MAX, x1 = INT_MIN, y1 = INT_MIN;
        for (int i = 0; i < target.pointsCount; i++)
        {
            x0 = std::min(x0, target.points[i].x); x1 = std::max(x1, target.points[i].x);
            y0 = std::min(y0, target.points[i].y); y1 = std::max(y1, target.points[i].y);
        }
        if (target.pointsCount == 0) x0 = y0 = x1 = y1 = 0;
        x0 = std::max(0, x0 - MARGIN); y0 = std::max(0, y0 - MARGIN);
        x1 = std::min(grey.width - 1, x1 + MARGIN); y1 = std::min(grey.height - 1, y1 + MARGIN);
        Grey patch = crop(grey, x0, y0, std::max(1, x1 - x0 + 1), std::max(1, y1 - y0 + 1));
        std::string name = target.name ? std::string(target.name, strnlen(target.name, CHARMAXSIZE - 1)) : "";
        int nameLength = (int)name.size();
        fwrite(&target.targetID, sizeof(int32_t), 1, f);
        fwrite(&target.area, sizeof(float), 1, f);
        fwrite(&nameLength, sizeof(int), 1, f);
        fwrite(name.data(), 1, nameLength, f);
        fwrite(&target.pointsCount, sizeof(int32_t), 1, f);
        fwrite(target.points, sizeof(PointInfo), target.pointsCount, f);
        int rect[4] = {x0, y0, patch.width, patch.height};
        fwrite(rect, sizeof(int), 4, f);
        fwrite(patch.pixels.data(), 1, patch.pixels.size(), f);
    }
    fclose(f);
}

EXPORT int readTemplateFile(const char* path)
{
    templates.clear();
    FILE* f = fopen(path, "rb");
    if (!f) return 0;
    char magic[4];
    int count = 0;
    bool ok = fread(magic, 1, 4, f) == 4 && memcmp(magic, "IRMT", 4) == 0 && fread(&count, sizeof(int), 1, f) == 1;
    for (int t = 0; ok && t < count; t++)
    {
        Target target;
        int nameLength = 0, pointsCount = 0, rect[4];
        ok = fread(&target.id, sizeof(int32_t), 1, f) == 1 && fread(&target.area, sizeof(float), 1, f) == 1
            && fread(&nameLength, sizeof(int), 1, f) == 1 && nameLength >= 0 && nameLength < CHARMAXSIZE;
        if (!ok) break;
        target.name.resize(nameLength);
        ok = fread(&target.name[0], 1, nameLength, f) == (size_t)nameLength
            && fread(&pointsCount, sizeof(int32_t), 1, f) == 1 && pointsCount >= 0 && pointsCount < 1000;
        if (!ok) break;
        target.points.resize(pointsCount);
        ok = fread(target.points.data(), sizeof(PointInfo), pointsCount, f) == (size_t)pointsCount
            && fread(rect, sizeof(int), 4, f) == 4 && rect[2] > 0 && rect[3] > 0 && rect[2] * rect[3] < (1 << 26);
        if (!ok) break;
        target.x = rect[0];
        target.y = rect[1];
        target.patch.width = rect[2];
        target.patch.height = rect[3];
        target.patch.pixels.resize((size_t)rect[2] * rect[3]);
        ok = fread(target.patch.pixels.data(), 1, target.patch.pixels.size(), f) == target.patch.pixels.size();
        if (ok) templates.push_back(target);
    }
    fclose(f);
    if (!ok) templates.clear();
    return ok ? 1 : 0;
}

EXPORT void matchImage(NativeImageInfo* image)
{
    matches.clear();
    Grey grey;
    if (!decode(image, grey)) return;
    for (const Target& target : templates)
    {
        const Grey& patch = target.patch;
        if (patch.width > grey.width || patch.height > grey.height) continue;
        int factor = std::max(1, std::min(patch.width, patch.height) / 8);
        int bx = 0, by = 0;
        if (factor > 1)
        {
            Grey small = shrink(grey, factor), smallPatch = shrink(patch, factor);
            search(small, smallPatch, 0, 0, small.width, small.height, bx, by);
            bx *= factor;
            by *= factor;
        }
        long best = search(grey, patch, bx - factor, by - factor, bx + factor, by + factor, bx, by);
        if (best > (long)MAX_MEAN_DIFF * patch.width * patch.height) continue;
        Target found = target;
        for (PointInfo& p : found.points)
        {
            p.x += bx - target.x;
            p.y += by - target.y;
        }
        matches.push_back(found);
    }
}

EXPORT int getMatchCount() { return (int)matches.size(); }

/// Fills the caller's targets, whose names (CHARMAXSIZE) and points (POINTMAXSIZE) the caller allocated.
EXPORT void getTargetObject(NativeTargetInfo* targets)
{
    for (size_t t = 0; t < matches.size(); t++)
    {
        const Target& m = matches[t];
        targets[t].targetID = m.id;
        targets[t].area = m.area;
        size_t n = std::min(m.name.size(), (size_t)CHARMAXSIZE - 1);
        memcpy(targets[t].name, m.name.data(), n);
        targets[t].name[n] = 0;
        targets[t].pointsCount = std::min((int)m.points.size(), POINTMAXSIZE);
        memcpy(targets[t].points, m.points.data(), targets[t].pointsCount * sizeof(PointInfo));
    }
}
